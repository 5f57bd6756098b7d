/*
 * Counts down to a fixed UTC wall-clock end time, so the countdown keeps going while frames stall
 * or the game is paused. Progress, remaining seconds and a minutes:seconds label are all worked
 * out from endTime and the stored duration.
 */
using System;
using UnityEngine;

class DateTimeTimer  {
	internal float duration;
	internal System.DateTime endTime;
	
	public DateTimeTimer() {
		duration = 0.0f;
		endTime = System.DateTime.UtcNow;
	}
	
	public DateTimeTimer(float duration) {
		this.duration = duration;
		this.endTime = System.DateTime.UtcNow + System.TimeSpan.FromSeconds(duration);
	}
	
	public DateTimeTimer(float duration, float initialPercent) {
		this.duration = duration;
		// initialPercent treats part of the duration as already used. For example, 10 s at 0.3
		// ends in 7 s, and GetCompletePercent starts near 0.3.
		this.endTime = System.DateTime.UtcNow + System.TimeSpan.FromSeconds(duration*(1f-initialPercent));
	}
	
	public bool IsEnded() {
		return System.DateTime.UtcNow > endTime;
	}
	
	public float GetCompletePercent() {
		// A zero or negative duration counts as complete, which also avoids dividing by zero.
		if (duration > 0.0f) {
			return Mathf.Clamp01((float)(1d - (endTime - System.DateTime.UtcNow).TotalSeconds / duration));
		} else {
			return 1.0f;
		}
	}
	
	public float Left() {
		return Mathf.Max(0.0f, (float)(endTime - System.DateTime.UtcNow).TotalSeconds);
	}

	public string LeftString() {
		int secondsLeft = (int)Left();
		return string.Format("{0}:{1}", secondsLeft / 60, Utils.Format00(secondsLeft % 60));
	}

	public void Shift(float seconds) {
		this.endTime = this.endTime.AddSeconds(seconds);
	}
}
