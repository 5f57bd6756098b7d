using System;
using UnityEngine;

/// <summary>
/// A tween that hands its factor (0 to 1) and whether it has finished to a delegate.
/// </summary>
public class TweenDelegate : UITweener
{
	public Action<float, bool> onUpdate;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		if (onUpdate != null)
		{
			onUpdate(factor, isFinished);
		}
	}

	public static TweenDelegate Begin(GameObject go, float duration, Action<float, bool> onUpdate)
	{
		TweenDelegate comp = UITweener.Begin<TweenDelegate>(go, duration);
		comp.onUpdate = onUpdate;
		return comp;
	}
}
