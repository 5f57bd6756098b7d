using UnityEngine;

/// <summary>
/// A timer on unscaled time (Time.realtimeSinceStartup), polled each frame.
/// </summary>
public class RealTimer
{
	private float end;

	public float duration;

	public RealTimer(float duration)
	{
		this.duration = duration;
		end = Time.realtimeSinceStartup + duration;
	}

	public bool IsEnded()
	{
		return Time.realtimeSinceStartup >= end;
	}

	/// <summary>
	/// Moves the end later, e.g. to skip a lag spike.
	/// </summary>
	public void Shift(float seconds)
	{
		end += seconds;
	}
}
