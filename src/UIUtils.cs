using System;
using System.Collections;
using UnityEngine;

public static class UIUtils
{
	/// <summary>
	/// Runs the action once after the given milliseconds of real time, so a paused game does not
	/// hold it back. The timer lives on a host that survives scene loads.
	/// </summary>
	public static void SetTimeout(Action action, int milliseconds)
	{
		CoroutineHost.Instance.StartCoroutine(Timeout(action, Time.realtimeSinceStartup + milliseconds / 1000f));
	}

	private static IEnumerator Timeout(Action action, float endTime)
	{
		while (Time.realtimeSinceStartup < endTime)
		{
			yield return null;
		}
		if (action != null)
		{
			action();
		}
	}
}
