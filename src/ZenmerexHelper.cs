using UnityEngine;

/// <summary>
/// The game's face over the ad network: an ad is only logged and ends at once.
/// </summary>
public static class ZenmerexHelper
{
	public static void PreloadFullScreenAd()
	{
		Debug.Log("Ads: full screen ad preloaded");
	}
}
