/*
 * Counts myTimer down by the delta from UpdateRealTimeDelta and writes what remains into the
 * UILabel on the same object, running a one-shot action at zero. SetTimer picks the mode. A
 * positive timer gives a visible countdown. Otherwise a positive invisibleTimeout gives an
 * invisible countdown that shows 0:00 and reveals the optional error button. With neither, no
 * timer runs. While neither countdown runs, Update runs any pending action on the next frame.
 */
using System;
using UnityEngine;

public class CountDown : IgnoreTimeScale
{
	public float myTimer = 20f;

	private UILabel myLabel;

	private bool timerEnabled;

	private bool invisibleTimerEnabled;

	private bool hideSeconds;

	private UIButton errorButton;

	public Action action;

	private void Awake()
	{
		if (base.transform.GetComponent<UILabel>() != null)
		{
			myLabel = base.transform.GetComponent<UILabel>();
		}
		else
		{
			Debug.LogWarning("CountDown trebujet UILabel dlja raboti");
		}
		if (timerEnabled && myLabel != null && myTimer > 0f)
		{
			DisableInvisibleTimer();
		}
	}

	private void EnableInvisibleTimer()
	{
		Debug.Log("EnableInvisibleTimer:" + myTimer);
		invisibleTimerEnabled = true;
		if (errorButton != null)
		{
			NGUITools.SetActive(errorButton.gameObject, true);
		}
	}

	private void DisableInvisibleTimer()
	{
		Debug.Log("DisableInvisibleTimer:" + myTimer);
		invisibleTimerEnabled = false;
		if (errorButton != null)
		{
			NGUITools.SetActive(errorButton.gameObject, false);
		}
	}

	private void Update()
	{
		if (timerEnabled)
		{
			float delta = UpdateRealTimeDelta();
			myTimer -= delta;
			int hours = 0;
			int minutes = 0;
			int seconds = 0;
			if (myTimer > 0f)
			{
				// Example: 3725.4 s gives hours 1, minutes floor(62.09 - 60) = 2, seconds
				// floor(3725.4 - 120 - 3600) = 5, shown as "1:02:05".
				hours = Mathf.FloorToInt(myTimer / 3600f);
				minutes = Mathf.FloorToInt(myTimer / 60f - hours * 60);
				seconds = Mathf.FloorToInt(myTimer - minutes * 60 - hours * 3600);
			}
			else
			{
				// At zero the countdown stops and the action runs; all parts stay 0, so the label
				// reads 0:00.
				timerEnabled = false;
				if (action != null)
				{
					RunAction();
				}
			}
			if (hours > 0)
			{
				// hideSeconds only takes effect while at least one hour remains.
				if (hideSeconds)
				{
					myLabel.text = string.Format("{0:0}:{1}", hours, Utils.Format00(minutes));
				}
				else
				{
					myLabel.text = string.Format("{0:0}:{1}:{2}", hours, Utils.Format00(minutes), Utils.Format00(seconds));
				}
			}
			else
			{
				myLabel.text = string.Format("{0:0}:{1}", minutes, Utils.Format00(seconds));
			}
		}
		else if (invisibleTimerEnabled)
		{
			float delta = UpdateRealTimeDelta();
			myTimer -= delta;
			if (myTimer <= 0f)
			{
				invisibleTimerEnabled = false;
				if (action != null)
				{
					RunAction();
				}
			}
			// The invisible mode always writes 0:00, whatever time is left.
			myLabel.text = string.Format("{0:0}:{1}", 0, Utils.Format00(0));
		}
		else if (action != null)
		{
			Debug.Log("Timer finished - running action!");
			RunAction();
		}
	}

	public void SetTimer(float timer, int invisibleTimeout = 0, bool hideSeconds = false, UIButton errorButton = null)
	{
		this.errorButton = errorButton;
		this.hideSeconds = hideSeconds;
		myTimer = timer;
		// A positive timer takes precedence over invisibleTimeout. errorButton and hideSeconds are
		// stored in every case.
		if (timer > 0f)
		{
			timerEnabled = true;
			DisableInvisibleTimer();
		}
		else if (invisibleTimeout > 0)
		{
			Debug.Log("Enable invisible timer:" + invisibleTimeout);
			myTimer = invisibleTimeout;
			timerEnabled = false;
			EnableInvisibleTimer();
		}
		else
		{
			Debug.Log("Disable timer:" + timer);
			myTimer = 0f;
			timerEnabled = false;
			DisableInvisibleTimer();
		}
	}

	/// <summary>
	/// Runs the action once: it is cleared first, so an action that sets a new timer may set itself again.
	/// </summary>
	void RunAction()
	{
		Action finished = action;
		action = null;
		finished();
	}
}
