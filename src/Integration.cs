using System.Collections;
using Boomlagoon.JSON;
using UnityEngine;

/// <summary>
/// The game's facade over its services: signs the device in with the game server, raises
/// IntegrationCallbacks, and runs coroutines for code that is no MonoBehaviour.
/// </summary>
public static class Integration
{
	/// <summary>
	/// The object that runs Integration's coroutines; it lives across scene loads.
	/// </summary>
	public class Host : MonoBehaviour
	{
	}

	private static Host host;
	private static bool statisticsStarted;

	public static Coroutine StartCoroutine(IEnumerator routine)
	{
		if (host == null)
		{
			var go = new GameObject("Integration");
			Object.DontDestroyOnLoad(go);
			host = go.AddComponent<Host>();
		}
		return host.StartCoroutine(routine);
	}

	/// <summary>
	/// Starts the statistics once, then authorizes this device with the game server. Success raises
	/// OnProgressReady; no server or a failed request raises OnConnectionFailed (the game is then
	/// played offline).
	/// </summary>
	public static void Init()
	{
		if (!statisticsStarted)
		{
			statisticsStarted = true;
			StatisticsSetup.ReadSettings();
			StatisticCollector.Init();
		}
		var request = new DeviceAuthRequest(SystemInfo.deviceUniqueIdentifier, PartnerSetup.partner.ToString());
		Server.SendPostRequest(request, OnDeviceAuthorized, OnConnectionFailed);
	}

	private static void OnDeviceAuthorized(JsonObject reply)
	{
		string token = reply.GetString("loginToken");
		if (string.IsNullOrEmpty(token))
		{
			OnConnectionFailed("no login token in the reply");
			return;
		}
		Auth.currentAuth = new AuthData(token);
		Auth.loginData = new LoginData(token, reply.GetString("data"), reply.GetLong("giftAfter"));
		Auth.SetReady();
		if (IntegrationCallbacks.OnProgressReady != null)
		{
			IntegrationCallbacks.OnProgressReady();
		}
	}

	private static void OnConnectionFailed(string reason)
	{
		if (IntegrationCallbacks.OnConnectionFailed != null)
		{
			IntegrationCallbacks.OnConnectionFailed(reason);
		}
	}

	/// <summary>
	/// Signing in with a social network: no such sign-in is joined yet, so it fails at once.
	/// </summary>
	public static void SwitchPaymentSystem(PartnerKind partner)
	{
		Debug.Log("Integration: sign-in with " + partner + " is not available");
		if (IntegrationCallbacks.OnLoginFailed != null)
		{
			IntegrationCallbacks.OnLoginFailed(partner.ToString());
		}
	}

	/// <summary>
	/// No leaderboard service is joined, so the leaderboard buttons stay hidden.
	/// </summary>
	public static bool EnabledLeaderboards()
	{
		return false;
	}

	public static void ShowLeaderboard(Campaign campaign, int levelIndex)
	{
		Debug.Log("Integration: no leaderboard for " + campaign + " level " + levelIndex);
	}

	/// <summary>
	/// Whether the player wants a notice when the lives are full again; kept in PlayerPrefs.
	/// </summary>
	public static void NotifyWhenLivesFull(bool on)
	{
		PlayerPrefs.SetInt("notifyLivesFull", on ? 1 : 0);
	}

	public static void ShowGiftsAndBonusesPopup()
	{
		if (IntegrationCallbacks.ShowGiftsAndBonusesPopup != null)
		{
			IntegrationCallbacks.ShowGiftsAndBonusesPopup();
		}
	}
}
