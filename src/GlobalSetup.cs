using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Build-wide switches and the project config. The switches are static; the editor switch is on
/// the instance that The.setup gives.
/// </summary>
public class GlobalSetup
{
	public static readonly GlobalSetup current = new GlobalSetup();

	public static bool bot = false;
	public static bool cheats = false;
	public static bool developer = false;
	public static bool fakeFriends = false;
	/// <summary>
	/// Only marks a test run; the store still grants no purchase.
	/// </summary>
	public static bool fakePurchases = false;
	public static bool showFps = false;
	public static bool pauseOnLostFocus = true;
	public static bool alphaAnimations = true;
	public static bool alphaAnimationsPopups = false;
	public static bool allowFullScreen = true;
	public static bool allowScreenShots = true;

	public static string gameId = "match3";

	public static ProjectConfig projectConfig = ScriptableObject.CreateInstance<ProjectConfig>();

	/// <summary>
	/// The campaigns of this build: every one between None and the VI limit.
	/// </summary>
	public static readonly ICollection<Campaign> AllowedCampaigns = GetAllCampaigns();

	/// <summary>
	/// Whether the level editor button shows where the editor can be loaded.
	/// </summary>
	public bool editorEnabled = true;

	/// <summary>
	/// VIP is sold where the partner takes real money.
	/// </summary>
	public static bool IsVipEnabled()
	{
		return Payments.PaymentServiceExists() && !PartnerSetup.currentPartnerConfig.realMoneyPurchaseDisabled;
	}

	/// <summary>
	/// The premium and no-ads offer replaces the VIP popup while ads are shown.
	/// </summary>
	public static bool ShowPremiumAndAdsPopup()
	{
		return IsVipEnabled() && ZenmerexHelper.ShowAdsNow();
	}

	/// <summary>
	/// Whether reaching a star in a level shows its big message.
	/// </summary>
	public static bool SpawnBigTextOnStar()
	{
		return true;
	}

	public static string deviceID
	{
		get { return SystemInfo.deviceUniqueIdentifier; }
	}

	/// <summary>
	/// A scene without a config keeps the current one.
	/// </summary>
	public static void SetProjectConfig(ProjectConfig config)
	{
		if (config != null)
		{
			projectConfig = config;
		}
	}

	/// <summary>
	/// Run by every scene that starts the game: makes sure there is a project config and the
	/// partner's payment service.
	/// </summary>
	public static void CheckProjectSettings()
	{
		if (projectConfig == null)
		{
			Debug.LogWarning("No project config: using the default one");
			projectConfig = ScriptableObject.CreateInstance<ProjectConfig>();
		}
		if (The.paymentService == null)
		{
			The.paymentService = new PaymentService(PartnerSetup.partner);
		}
	}

	private static ICollection<Campaign> GetAllCampaigns()
	{
		HashSet<Campaign> campaigns = new HashSet<Campaign>();
		foreach (Campaign campaign in Enum.GetValues(typeof(Campaign)))
		{
			if (campaign > Campaign.None && campaign < Campaign.VI)
			{
				campaigns.Add(campaign);
			}
		}
		return campaigns;
	}
}
