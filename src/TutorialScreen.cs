/*
 * Shows one tutorial popup at a time from the prefab in GamePrefabs, tracked in a static field.
 * ShowPopup closes any previous popup, instantiates the prefab under the popup parent and parks it
 * 520 units up. Update then slides it in on the third frame. Close slides it back up, fades it if
 * alpha animations are on, calls onClose and destroys it. HasTutorialKind and SetTutorialKind are
 * virtual; here the first always accepts and the second only logs an error.
 */
using System;
using UnityEngine;

public class TutorialScreen : MonoBehaviour {
	private static TutorialScreen popup;
	/// <summary>
	/// Starts true so the first Close on an instance runs the slide-out instead of the immediate
	/// destroy.
	/// </summary>
	private bool popupShown = true;
	public Action onClose;
	private bool popupInHidingProcess = false;
	private bool tickPassed = false;
	private bool tickEnabled = false;
	private int tickCount = 0;
	
	/// <summary>
	/// Returns true only when a popup was created. When the prefab is missing, onClose runs at
	/// once; when the prefab rejects the kind, onClose is not called at all.
	/// </summary>
	public static bool ShowPopup(TutorialKind tutorialKind, Vector2 offset, Action onClose = null) {
		if (GamePrefabs.instance == null || 
		    GamePrefabs.instance.tutorialScreen == null) {
			Debug.Log ("Tutorial popup is missing");
			if (onClose != null) {
				onClose();
			}
			return false;
		}
		CloseTutorialPopup();
		if (GamePrefabs.instance.tutorialScreen.HasTutorialKind(tutorialKind)){
			Debug.Log("Show tutorial popup!");
			popup = NGUITools.AddChild(GuiBase.GetPopupParent(), GamePrefabs.instance.tutorialScreen.gameObject).GetComponent<TutorialScreen>();
			popup.SetTutorialKind(tutorialKind);
			popup.SetOffset(offset);
			popup.onClose = onClose;
			popup.StartAnimation();
			NGUITools.SetActive(popup.gameObject, true);
			return true;
		}
		return false;
	}

	public static void CloseTutorialPopup() {
		Debug.Log("Closing tutorial popup!");
		if (popup != null) {
			popup.Close();
		}
	}

	void SetOffset (Vector2 offset){
	}

	public virtual bool HasTutorialKind(TutorialKind tutorialKind) {
		return true;
	}
	
	public virtual void SetTutorialKind(TutorialKind tutorialKind) {
		Debug.LogError("Not implemented");
	}

	public void Close() {
		if (this == null) {
			//Hotfix for so_bad crash(7 crashes total) [Assert::CheckActive],
			Debug.LogWarning("Popup already terminated! Cannot slowHide");
			return;
		}

		// A slide-in still waiting for its ticks does not start.
		tickEnabled = false;
		// A second Close during hiding restarts the slide from the current position. When neither
		// flag is set, the object is destroyed at once without calling onClose.
		if (popupShown || popupInHidingProcess) {
			popupShown = false;
			popupInHidingProcess = true;
			if (GlobalSetup.alphaAnimationsPopups) {
				TweenAlpha tweenAlpha = TweenAlpha.Begin(gameObject, 0.3f, 0);
				tweenAlpha.from = 1;
			}
			// The target y is 520 above the current one, capped at the UI root height.
			TweenPosition tweenPosition = TweenPosition.Begin(gameObject, 0.3f, new Vector3(transform.localPosition.x, 
			                                                                                Mathf.Min(transform.localPosition.y + 520f, GuiBase.GetUIRootHeight()), 
			                                                                                transform.localPosition.z));
			tweenPosition.from = transform.localPosition;
			tweenPosition.method = UITweener.Method.BubblingOut;
			tweenPosition.animationCurve = null;
			// This one-shot handler reads the object from UITweener.current, runs onClose, then
			// deactivates and destroys it.
			EventDelegate.Set(tweenPosition.onFinished, 
			                  (EventDelegate.Callback) delegate {
				if (onClose != null) {
					onClose();
				}
				NGUITools.SetActive(UITweener.current.gameObject, false);
				popupInHidingProcess = false;
				NGUITools.Destroy(UITweener.current.gameObject);
			}, true);
			GuiSettings.PlayClosePopupSound();
		} else {
			NGUITools.Destroy(gameObject);
		}
	}
	
	void Update() {
		if (tickEnabled && tickPassed == false) {
			tickCount++;
			// On a new instance tickCount goes 1, 2, 3, so the slide-in starts on the third Update
			// after StartAnimation.
			if (tickCount > 2) {
				tickPassed = true;
				RealStartAnimation();
			}
		}
	}

	internal void StartAnimation() {
		tickEnabled = true;
		tickPassed = false;
		float x = transform.localPosition.x;
		transform.localPosition = new Vector3(x, 520f, 0);
	}
	
	internal void RealStartAnimation() {
		Debug.Log("Start animation");
		float x = transform.localPosition.x;
		transform.localPosition = new Vector3(x, 520f, 0);
		TweenPosition tweenPosition = TweenPosition.Begin(gameObject, 0.3f, new Vector3(x, 0, 0));
		tweenPosition.method = UITweener.Method.BubblingIn;
		tweenPosition.animationCurve = null;
		tweenPosition.from = new Vector3(x, 520f, 0);
		EventDelegate.Set(tweenPosition.onFinished, (EventDelegate.Callback) delegate { }, true);
		GuiSettings.PlayOpenPopupSound ();
	}

}
