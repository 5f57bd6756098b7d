/*
 * Gives buttons a bounce-in followed by a gentle idle pulse. Bounce delays come from a shared
 * counter that cycles 0 to 4, so successive buttons start 0, 0.07, 0.14, 0.21 and 0.28 s late
 * before the cycle repeats. Each button's pulse is phase-shifted by the running button count, so
 * the buttons do not move in step.
 */
using UnityEngine;

public class ButtonScaling : MonoBehaviour
{
	const float Speed = 6f;
	internal static int buttonCount = 0;
	static internal int delay = 0;
	bool started = false;

	float creationTime;
	float runningTime;      // Accumulated real time since creation.
	float lastRealTime; 
	TweenScale tweenScale;

	void OnEnable() {
		StartButtonAnimation ();
	}

	void StartButtonAnimation () {
		if (GuiSettings.HasButtonStartBounceAnimation()) {
			// The pulse waits for this bounce-in to finish, as it did for the first one.
			started = false;
			tweenScale = TweenScale.Begin(gameObject, 0.8f, Vector3.one);
			gameObject.transform.localScale = Vector3.zero;
			tweenScale.from = Vector3.zero;
			tweenScale.delay = delay * 0.07f;
			delay ++;
			buttonCount ++;
			if (delay > 4) {
				delay = 0;
			}
			tweenScale.method = UITweener.Method.BounceIn;
			tweenScale.animationCurve = null;
			 
			creationTime = buttonCount * 1;

			EventDelegate.Set(tweenScale.onFinished, End);
		} else {
			started = true;
		}
	}

	void End() {
		started = true;
	}

	void Update()
	{
		if (started && GuiSettings.UpdateButtonScale()) {
			UpdatePercentage ();
			// X and Y use the sine and cosine of the same phase, so they peak a quarter cycle
			// apart; at speed 6 one cycle lasts about 1.05 s, with X between 1 and 1.02 and Y
			// between 1 and 1.03.
			float sin = (Mathf.Sin (runningTime * Speed + creationTime) + 1) / 2;
			float cos = (Mathf.Cos (runningTime * Speed + creationTime) + 1) / 2;
			float maxScaleX = 1.02f;
			float maxScaleY = 1.03f;
			float scaleX = Mathf.Lerp (1f, maxScaleX, sin);
			float scaleY = Mathf.Lerp (1f, maxScaleY, cos);
			transform.localScale = new Vector3 (scaleX, scaleY, 1f);
		}
	}

	void UpdatePercentage() {
		// Real time is used so the pulse continues while Time.timeScale is 0.
		runningTime += Time.realtimeSinceStartup - lastRealTime;
		lastRealTime = Time.realtimeSinceStartup;
	}

	public static void ResetDelay () {
		delay = 0;
		buttonCount = 0;
	}
}
