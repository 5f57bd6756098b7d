/*
 * Draws attention to its own object with a scale tween that starts after a timeout, and in bot
 * mode clicks it automatically. Update restarts the timeout when GlobalSetup.bot changes. In bot
 * mode the tween runs once, and its finish callback fires the UIButton and UIEventListener click
 * handlers while alive is set. RemoveAutofocus clears alive, so a pending callback does nothing,
 * then destroys the tween and this component.
 */
using UnityEngine;

public class AutoFocusButton : MonoBehaviour {

	bool currentBot = false;

	GameObject autoFocusButton;
	
	bool alive = false;

	TweenScale tweenScale;

	void Start () {
		autoFocusButton = gameObject;
		
		currentBot = GlobalSetup.bot;
		StartAnimation ();
	}

	void Update () {
		if (currentBot != GlobalSetup.bot) {
			currentBot = GlobalSetup.bot;
			Debug.Log("Bot setting changed to: " + currentBot + " for " + autoFocusButton.name);
			StartAnimation();
		}
	}

	void StartAnimation () {
		alive = true;
		float delay = 5;
		if (GlobalSetup.bot) {
			delay = 0.5f;
		}
		// SetTimeout is given milliseconds: the 5 s delay becomes 5000 and the bot delay of 0.5 s
		// becomes 500.
		UIUtils.SetTimeout (StartScaleTweening, (int)(delay * 1000));
	}

	void StartScaleTweening() {
		// Unity's equality reports a destroyed component as null, so a timeout that fires after
		// RemoveAutofocus returns here.
		if (this == null) return;
		Vector3 currentScale = Vector3.one;
		TweenScale ts = GetComponent<TweenScale> ();
		if (ts != null && ts.enabled) {
			currentScale = ts.to;
		} else {
			currentScale = autoFocusButton.transform.localScale;
		}
		float speed = 1;
		UITweener.Style style = UITweener.Style.PingPong;
		if (GlobalSetup.bot) {
			speed = 0.5f;
			style = UITweener.Style.Once;
		}
		tweenScale = TweenScale.Begin(autoFocusButton, speed, Vector3.one * 1.1f);
		autoFocusButton.transform.localScale = currentScale;
		tweenScale.from = currentScale;
		tweenScale.method = UITweener.Method.BounceOut;
		tweenScale.style = style;
		tweenScale.delay = 0;
		if (GlobalSetup.bot) {
			EventDelegate.Set(tweenScale.onFinished, delegate() {
				if (alive) {
					UIButton btn = autoFocusButton.GetComponent<UIButton>();
					if (btn != null) {
						EventDelegate.Execute(btn.onClick);
					}
					UIEventListener evl = autoFocusButton.GetComponent<UIEventListener>();
					if (evl != null && evl.onClick != null) {
						evl.onClick(autoFocusButton);
					}
				}
			}, true);
		}
	}

	internal void RemoveAutofocus() {
		alive = false;
		NGUITools.Destroy (tweenScale);
		NGUITools.Destroy (this);
	}
}
