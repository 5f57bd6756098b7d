// Stand-in for the old UI library's IgnoreTimeScale: a behaviour that measures real time between its own calls.
using UnityEngine;

public class IgnoreTimeScale : MonoBehaviour
{
	private float mLastTime;
	private bool mTimeStarted;

	protected virtual void OnEnable()
	{
		mTimeStarted = false;
	}

	/// <summary>
	/// Real seconds since the previous call (0 on the first call after enabling), at most one
	/// second.
	/// </summary>
	protected float UpdateRealTimeDelta()
	{
		float now = Time.realtimeSinceStartup;
		float delta = 0f;
		if (mTimeStarted)
		{
			delta = Mathf.Clamp(now - mLastTime, 0f, 1f);
		}
		mTimeStarted = true;
		mLastTime = now;
		return delta;
	}
}
