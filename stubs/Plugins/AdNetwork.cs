// Stand-in for the ad network and its analytics and prompt SDK: an ad is logged and ends at once; events and prompts are logged.
using System.Collections.Generic;
using UnityEngine;

public static class AdNetwork
{
	/// <summary>
	/// Every full-screen ad shown, in order.
	/// </summary>
	public static readonly List<string> Shown = new List<string>();

	/// <summary>
	/// Every analytics event sent, as "category/action/label/value".
	/// </summary>
	public static readonly List<string> Events = new List<string>();

	public static void Preload()
	{
		Debug.Log("AdNetwork: full-screen ad loaded");
	}

	public static void ShowFullScreen(string placement)
	{
		Shown.Add(placement);
		Debug.Log("AdNetwork: full-screen ad shown (" + placement + ") and closed");
	}

	public static void SendEvent(string category, string action, string label, int value)
	{
		Events.Add(category + "/" + action + "/" + label + "/" + value);
		Debug.Log("AdNetwork: event " + category + " " + action + " " + label + " " + value);
	}

	public static void Prompt(string kind)
	{
		Debug.Log("AdNetwork: " + kind + " prompt");
	}
}
