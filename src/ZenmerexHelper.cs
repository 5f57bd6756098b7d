using System.Collections;
using UnityEngine;

/// <summary>
/// The game's face over the ad network: full-screen ads (none for premium or no-ads accounts),
/// analytics events and the rate and no-ads prompts.
/// </summary>
public static class ZenmerexHelper
{
	public static bool ShowAdsNow()
	{
		return !Wealth.IsNoAdsAccount() && PlayerPrefs.GetInt("noads") != 1;
	}

	public static void PreloadFullScreenAd()
	{
		if (ShowAdsNow())
		{
			AdNetwork.Preload();
		}
	}

	/// <summary>
	/// Shows an ad after the delay, if ads are still due then.
	/// </summary>
	public static void ShowFullscreenAd(float delaySeconds = 0f)
	{
		Integration.StartCoroutine(ShowAfter(delaySeconds));
	}

	static IEnumerator ShowAfter(float delaySeconds)
	{
		if (delaySeconds > 0f)
		{
			yield return new WaitForSeconds(delaySeconds);
		}
		if (ShowAdsNow())
		{
			AdNetwork.ShowFullScreen(Application.loadedLevelName);
		}
	}

	public static void SendEventHit(string category, string action, string label, int value = 0)
	{
		AdNetwork.SendEvent(category, action, label, value);
	}

	public static void CheckRate()
	{
		AdNetwork.Prompt("rate");
	}

	public static void CheckNoAds()
	{
		if (ShowAdsNow())
		{
			AdNetwork.Prompt("no-ads");
		}
	}
}
