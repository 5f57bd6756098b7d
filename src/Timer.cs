using UnityEngine;

/// <summary>
/// A game-time timer, polled each frame.
/// </summary>
public class Timer
{
	private float start;
	private float duration;

	public Timer(float duration)
	{
		start = Time.time;
		this.duration = duration;
	}

	public bool IsEnded()
	{
		return Time.time >= start + duration;
	}

	/// <summary>
	/// 0 at the start, 1 at the end and after it.
	/// </summary>
	public float GetCompletePercent()
	{
		if (duration <= 0)
		{
			return 1f;
		}
		return Mathf.Clamp01((Time.time - start) / duration);
	}
}
