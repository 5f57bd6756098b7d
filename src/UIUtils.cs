using System;
using System.Collections;
using UnityEngine;

public static class UIUtils
{
	/// <summary>
	/// Runs the action once after the given milliseconds of real time, so a paused game does not
	/// hold it back; at the earliest the next frame, as a wait of 0 is. The timer lives on a host
	/// that survives scene loads.
	/// </summary>
	public static void SetTimeout(Action action, int milliseconds)
	{
		CoroutineHost.Instance.StartCoroutine(Timeout(action, Time.realtimeSinceStartup + milliseconds / 1000f));
	}

	/// <summary>
	/// Enables or greys out the object's buttons (its children keep their own state).
	/// </summary>
	public static void SetEnabled(Transform t, bool enabled)
	{
		foreach (UIButton button in t.GetComponents<UIButton>())
		{
			button.isEnabled = enabled;
		}
	}

	public static void SetEnabled(UIButton button, bool enabled)
	{
		SetEnabled(button.transform, enabled);
	}

	public static void Localize(UILabel label, string key)
	{
		if (label != null)
		{
			label.text = Localization.Get(key);
		}
	}

	/// <summary>
	/// A copy of the object grows to scale times its size and fades out over duration seconds.
	/// </summary>
	public static void AnimateGhost(GameObject go, float scale, float duration)
	{
		GameObject ghost = (GameObject)UnityEngine.Object.Instantiate(go);
		ghost.name = go.name + "Ghost";
		ghost.transform.parent = go.transform.parent;
		ghost.transform.localPosition = go.transform.localPosition;
		ghost.transform.localScale = go.transform.localScale;
		TweenScale.Begin(ghost, duration, go.transform.localScale * scale);
		TweenAlpha.Begin(ghost, duration, 0f);
		SetTimeout(() => UnityEngine.Object.Destroy(ghost), (int)(duration * 1000));
	}

	/// <summary>
	/// The object flies back into its place: from sizeTween percent bigger and posTween units
	/// higher, over time seconds; then onDone.
	/// </summary>
	public static void AnimateGhostBack(GameObject go, float sizeTween, float posTween, float time, Action onDone)
	{
		Vector3 position = go.transform.localPosition;
		Vector3 scale = go.transform.localScale;
		TweenScale.Begin(go, time, scale).from = scale * (1f + sizeTween / 100f);
		TweenPosition tween = TweenPosition.Begin(go, time, position);
		tween.from = position + new Vector3(0f, posTween, 0f);
		EventDelegate.Set(tween.onFinished, () =>
		{
			if (onDone != null)
			{
				onDone();
			}
		}, true);
	}

	private static IEnumerator Timeout(Action action, float endTime)
	{
		do
		{
			yield return null;
		}
		while (Time.realtimeSinceStartup < endTime);
		if (action != null)
		{
			action();
		}
	}
}
