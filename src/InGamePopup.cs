/*
 * Base behaviour for NGUI modal dialogs. StartAnimation shows a dialog: it pauses the game,
 * registers the dialog at the end of the shared static popups list, raises its panel depths above
 * the topmost shown dialog, and tweens it in. SlowHide and Close tween it out, then deactivate or
 * destroy it. The popups list is shared by every dialog and decides stacking depth, which dialog
 * answers Back, and which one ends the pause. Subclasses hook in through the virtual Manual*,
 * BeforeStartAnimation, AfterStartAnimation and BeforeClose methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class IngamePopup : MonoBehaviour
{
	/// <summary>
	/// Depth returned by GetLastDepth when no dialog is shown and settled.
	/// </summary>
	private const int PopupStartDepth = 500;

	/// <summary>
	/// Added to the depth from GetLastDepth. For a first dialog, 500 + 290 = 790 is added to each
	/// of its panels' own depths.
	/// </summary>
	private const int PopupDepthOffset = 290;

	public UIButton CloseCross;

	public UIButton CloseButton;

	/// <summary>
	/// Object given focus when shown; StartAutoFocusButtonAnimation falls back to CloseButton, then
	/// CloseCross, when it is null or inactive.
	/// </summary>
	public GameObject AutoFocusButton;

	/// <summary>
	/// Component added to the current focus target; SetAutoFocusButton removes its autofocus before
	/// switching targets.
	/// </summary>
	private AutoFocusButton autoFocusButtonComponent;

	public bool wideScreen;

	public int minWideScreenWidth;

	/// <summary>
	/// When set, a Back press runs this button's onClick instead of closing the dialog.
	/// </summary>
	private UIButton onEscButton;

	/// <summary>
	/// Invoked only on a hide with close set, as Close does.
	/// </summary>
	internal Action onClose;

	/// <summary>
	/// When true, closing deactivates the dialog but never destroys it.
	/// </summary>
	public bool persistent;

	/// <summary>
	/// True from PrepareDepth until SlowHide starts; only such dialogs count as visible.
	/// </summary>
	private bool popupShown;

	/// <summary>
	/// True while the hide tween runs, so GetLastDepth skips this dialog.
	/// </summary>
	private bool popupInHidingProcess;

	/// <summary>
	/// Full-screen collider widget built by SetCollider, active only while a show or hide tween
	/// runs.
	/// </summary>
	private GameObject disableCollider;

	private UIWidget disableColliderWidget;

	private UIPanel mainUIPanel;

	private MainPanel mainPanelForAnimation;

	private SidePanel sidePanelForAnimation;

	internal Progress currentPlayer;

	internal IngamePopup parentPopup;

	/// <summary>
	/// Panels whose depth and alpha this dialog drives; rebuilt by UpdatePanelsAndTextures.
	/// </summary>
	internal List<UIPanel> panels = new List<UIPanel>();

	/// <summary>
	/// True only on the dialog that started the current pause; Unpause ends it or hands it to
	/// another shown dialog.
	/// </summary>
	private bool wasPausedByPopup;

	/// <summary>
	/// Handle from GuiSettings.AddPostEffect, passed back to it on the next show and to
	/// RemovePostEffect on hide.
	/// </summary>
	private UnityEngine.Object postEffect;

	/// <summary>
	/// Registration order; later entries count as further on top for depth and Back handling.
	/// </summary>
	internal static List<IngamePopup> popups = new List<IngamePopup>();

	/// <summary>
	/// The frame whose Back press was handled.
	/// </summary>
	private static int backPressedFrame = -1;

	protected void Update()
	{
		// Runs in every live dialog; only the first of them this frame calls CloseLast, so one
		// Back press acts once.
		if (Utils.BackButtonWasPressed() && backPressedFrame != Time.frameCount)
		{
			backPressedFrame = Time.frameCount;
			CloseLast();
		}
		if (popupShown)
		{
			// Subclass per-frame work runs only while the dialog is shown.
			ManualUpdate();
		}
	}

	protected void OnDestroy()
	{
		if (persistent)
		{
		}
		// Unregisters so the static scans never reach a destroyed instance.
		popups.Remove(this);
		ManualOnDestroy();
	}

	protected void Awake()
	{
		mainUIPanel = GetComponent<UIPanel>();
		mainPanelForAnimation = GetComponentInChildren<MainPanel>();
		sidePanelForAnimation = GetComponentInChildren<SidePanel>();
		if (CloseCross != null)
		{
			// Assignment replaces any onClick handler already on these buttons.
			UIEventListener.Get(CloseCross.gameObject).onClick = delegate
			{
				Close();
			};
		}
		if (CloseButton != null)
		{
			UIEventListener.Get(CloseButton.gameObject).onClick = delegate
			{
				Close();
			};
		}
	}

	protected void Start()
	{
		// Subclass setup runs in Start, after Awake has cached the panels.
		ManualAwake();
		ManualStart();
	}

	protected virtual void ManualUpdate()
	{
	}

	protected virtual void ManualOnDestroy()
	{
	}

	protected virtual void ManualAwake()
	{
	}

	protected virtual void ManualStart()
	{
	}

	protected void SetCollider()
	{
		ResetPopupPositions();
		// Remove then add moves this dialog to the end of the list, making it the topmost entry
		// for GetLastVisiblePopup.
		if (popups.Contains(this))
		{
			popups.Remove(this);
		}
		if (!popups.Contains(this))
		{
			popups.Add(this);
		}
		// Built once per dialog: widget depth 50000, sized to the UI root, left inactive until
		// DisableButtons turns it on.
		if (disableCollider == null)
		{
			disableCollider = new GameObject("DisableCollider");
			disableCollider.gameObject.layer = base.gameObject.layer;
			disableCollider.transform.parent = base.transform;
			disableCollider.transform.localScale = Vector3.one;
			disableCollider.transform.localPosition = new Vector3(0f, 0f, 0f);
			disableColliderWidget = disableCollider.AddComponent<UIWidget>();
			disableColliderWidget.autoResizeBoxCollider = true;
			disableColliderWidget.depth = 50000;
			disableColliderWidget.width = (int)GuiBase.GetUIRootWidth();
			disableColliderWidget.height = (int)GuiBase.GetUIRootHeight();
			disableCollider.SetActive(false);
			disableCollider.AddComponent<BoxCollider>();
			NGUITools.UpdateWidgetCollider(disableCollider);
		}
		UpdatePanelsAndTextures();
	}

	protected void Pause()
	{
		// Takes ownership only if nothing paused the game already, so closing this dialog never
		// ends a pause it did not start.
		if (!GlobalLogic.IsPaused() && !wasPausedByPopup)
		{
			GlobalLogic.Pause();
			wasPausedByPopup = true;
		}
		else
		{
		}
	}

	protected void Unpause()
	{
		// Runs after SlowHide has cleared popupShown, so this dialog is not in the count.
		if (wasPausedByPopup && GetVisiblePopupCount() == 0)
		{
			GlobalLogic.Unpause();
			wasPausedByPopup = false;
		}
		else if (wasPausedByPopup)
		{
			// A dialog still shown takes the pause over, to end it when it closes.
			GetLastVisiblePopup().wasPausedByPopup = true;
			wasPausedByPopup = false;
		}
		else
		{
		}
	}

	protected void RestoreState()
	{
	}

	/// <summary>
	/// Tweens act on the MainPanel child when present, else on the whole dialog.
	/// </summary>
	public GameObject GetAnimationObject()
	{
		if (mainPanelForAnimation != null)
		{
			return mainPanelForAnimation.gameObject;
		}
		return base.gameObject;
	}

	public GameObject GetGameObject()
	{
		// Unity's overloaded equality reports a destroyed component as null, catching calls after
		// destruction.
		if (this == null || base.gameObject == null)
		{
			Debug.LogWarning("GameObject || this = null for " + base.name);
			return null;
		}
		return base.gameObject;
	}

	private void UpdatePanelsAndTextures()
	{
		panels = new List<UIPanel>();
		if (mainUIPanel != null)
		{
			panels.Add(mainUIPanel);
		}
		// The true argument includes inactive children; the root's own panel is also returned,
		// which Contains keeps from being added twice.
		UIPanel[] componentsInChildren = base.transform.GetComponentsInChildren<UIPanel>(true);
		foreach (UIPanel childPanel in componentsInChildren)
		{
			if (!panels.Contains(childPanel))
			{
				panels.Add(childPanel);
			}
		}
	}

	internal void StartAnimation()
	{
		// Order matters: PrepareDepth creates the input-blocking collider that
		// StartDefaultAnimation turns on.
		PrepareDepth();
		StartDefaultAnimation();
	}

	private float GetStartAlpha(UIPanel uiPanel)
	{
		return 1f;
	}

	private float GetStartAlpha(UITexture uiTexture)
	{
		return 1f;
	}

	internal void SetAutoFocusButton(GameObject newAutoFocusButton)
	{
		if (autoFocusButtonComponent != null)
		{
			autoFocusButtonComponent.RemoveAutofocus();
		}
		AutoFocusButton = newAutoFocusButton;
		StartAutoFocusButtonAnimation();
	}

	internal void PrepareDepth(bool calculateDepth = true)
	{
		int depth = 0;
		// With false, depth stays 0, so the panels keep their current depths.
		if (calculateDepth)
		{
			// Computed before this dialog is marked shown, so it stacks on the previous topmost
			// dialog rather than on itself.
			depth = GetLastDepth() + PopupDepthOffset;
		}
		// Drops any NGUI selection left behind in the dialog underneath.
		UICamera.selectedObject = null;
		if (AutoFocusButton != null)
		{
		}
		StartAutoFocusButtonAnimation();
		ButtonScaling.ResetDelay();
		Pause();
		SetCollider();
		BeforeStartAnimation();
		popupShown = true;
		if (GlobalSetup.alphaAnimationsPopups)
		{
			// Each panel starts fully transparent and fades up to GetStartAlpha.
			foreach (UIPanel panel in panels)
			{
				panel.alpha = 0f;
				TweenAlpha tweenAlpha = TweenAlpha.Begin(panel.gameObject, GuiSettings.ShowHideTime, GetStartAlpha(panel));
				tweenAlpha.from = 0f;
			}
		}
		// The offset is added to each panel's current depth rather than assigned.
		ApplyDepth(depth);
		postEffect = GuiSettings.AddPostEffect(postEffect);
	}

	private void StartAutoFocusButtonAnimation()
	{
		GameObject focusTarget = AutoFocusButton;
		// The fallback applies when the target is missing or inactive in itself or in its
		// hierarchy.
		if (focusTarget == null || (focusTarget != null && (!focusTarget.activeSelf || !focusTarget.activeInHierarchy)))
		{
			if (CloseButton != null)
			{
				focusTarget = CloseButton.gameObject;
			}
			else if (CloseCross != null)
			{
				focusTarget = CloseCross.gameObject;
			}
			else
			{
				focusTarget = null;
			}
		}
		if (focusTarget != null)
		{
			autoFocusButtonComponent = focusTarget.AddComponent<AutoFocusButton>();
		}
	}

	internal void StartDefaultAnimation()
	{
		// Input stays blocked until the position tween finishes and its callback calls
		// EnableButtons.
		DisableButtons();
		Vector3 restPosition = GetAnimationObject().transform.localPosition;
		// The dialog rises into place. With rest y 0 and ShowHidePosition 100, it starts at y -100
		// and tweens to 0.
		Vector3 startPosition = restPosition - new Vector3(0f, GuiSettings.ShowHidePosition, 0f);
		GetAnimationObject().transform.localPosition = startPosition;
		TweenPosition tweenPosition = TweenPosition.Begin(GetAnimationObject(), GuiSettings.ShowHideTime, restPosition);
		tweenPosition.method = UITweener.Method.BubblingIn;
		tweenPosition.animationCurve = null;
		if (GuiSettings.HasPopupScaleAnimation())
		{
			TweenScale tweenScale = TweenScale.Begin(GetAnimationObject(), GuiSettings.ShowHideTime, Vector3.one);
			// Grows horizontally from 70% width to full size.
			tweenScale.from = new Vector3(0.7f, 1f, 1f);
			tweenScale.method = UITweener.Method.BubblingIn;
			tweenScale.animationCurve = null;
		}
		tweenPosition.from = startPosition;
		Vector3 sidePanelStartScale = Vector3.one;
		if (sidePanelForAnimation != null)
		{
			sidePanelStartScale = sidePanelForAnimation.transform.localScale;
			// The side panel is collapsed now and grows back to its saved scale only after the
			// main tween ends.
			sidePanelForAnimation.transform.localScale = sidePanelForAnimation.GetZeroScale();
		}
		// Set replaces any earlier onFinished handlers; true makes the callback run once.
		EventDelegate.Set(tweenPosition.onFinished, delegate
		{
			if (sidePanelForAnimation != null)
			{
				TweenScale tweenScale2 = TweenScale.Begin(sidePanelForAnimation.gameObject, GuiSettings.ShowHideTime, sidePanelStartScale);
				tweenScale2.from = sidePanelForAnimation.GetZeroScale();
				tweenScale2.method = UITweener.Method.BubblingIn;
				tweenScale2.animationCurve = null;
			}
			EnableButtons();
			AfterStartAnimation();
		}, true);
		GuiSettings.PlayOpenPopupSound();
		EnableGameObject();
		mainUIPanel.Refresh();
	}

	private void EnableGameObject()
	{
		if (GetGameObject() != null)
		{
		}
	}

	private void DisableGameObject()
	{
		if (GetGameObject() != null)
		{
			NGUITools.SetActive(GetGameObject(), false);
		}
	}

	private void ApplyDepth(int depthIndex)
	{
		foreach (UIPanel panel in panels)
		{
			panel.depth += depthIndex;
		}
	}

	/// <summary>
	/// Picks up panels added under root after showing. Each untracked panel is shifted by the
	/// dialog's main depth once, then tracked so it is not shifted again.
	/// </summary>
	public void ApplyDepth(Transform root)
	{
		UIPanel[] componentsInChildren = root.GetComponentsInChildren<UIPanel>();
		foreach (UIPanel childPanel in componentsInChildren)
		{
			if (!panels.Contains(childPanel))
			{
				childPanel.depth += mainUIPanel.depth;
				panels.Add(childPanel);
			}
		}
	}

	protected virtual void AfterStartAnimation()
	{
	}

	public static void CloseAll(IngamePopup currentPopup)
	{
		// Closes every registered dialog except currentPopup.
		foreach (IngamePopup popup in popups)
		{
			if (popup != currentPopup)
			{
				popup.Close();
			}
		}
	}

	protected virtual void BeforeStartAnimation()
	{
	}

	private void AddUIButtonKeys()
	{
		List<GameObject> buttons = new List<GameObject>();
		UIButton[] componentsInChildren = base.transform.GetComponentsInChildren<UIButton>();
		foreach (UIButton childButton in componentsInChildren)
		{
			// Close buttons are skipped here and appended last, so they end the keyboard
			// navigation chain.
			if ((CloseCross == null || childButton.gameObject != CloseCross.gameObject) && (CloseButton == null || childButton.gameObject != CloseButton.gameObject) && !buttons.Contains(childButton.gameObject))
			{
				buttons.Add(childButton.gameObject);
			}
		}
		UIImageButton[] componentsInChildren2 = base.transform.GetComponentsInChildren<UIImageButton>();
		foreach (UIImageButton imageButton in componentsInChildren2)
		{
			if ((CloseCross == null || imageButton.gameObject != CloseCross.gameObject) && (CloseButton == null || imageButton.gameObject != CloseButton.gameObject) && !buttons.Contains(imageButton.gameObject))
			{
				buttons.Add(imageButton.gameObject);
			}
		}
		if (CloseButton != null)
		{
			buttons.Add(CloseButton.gameObject);
		}
		if (CloseCross != null)
		{
			buttons.Add(CloseCross.gameObject);
		}
		GameObject previousButton = null;
		// Links neighbours in list order, only where links are unset: with buttons A then B, B's
		// right and down point to A, and A's left and up point to B.
		foreach (GameObject button in buttons)
		{
			Debug.Log(button.name);
			UIButtonKeys keys = button.GetComponent<UIButtonKeys>() ?? button.AddComponent<UIButtonKeys>();
			if (previousButton != null)
			{
				UIButtonKeys previousKeys = previousButton.GetComponent<UIButtonKeys>();
				if (keys.selectOnRight == null && keys.selectOnDown == null)
				{
					keys.selectOnRight = previousKeys;
					keys.selectOnDown = previousKeys;
				}
				if (previousKeys.selectOnLeft == null && previousKeys.selectOnUp == null)
				{
					previousKeys.selectOnLeft = button.GetComponent<UIButtonKeys>();
					previousKeys.selectOnUp = button.GetComponent<UIButtonKeys>();
				}
			}
			previousButton = button;
		}
		// Only the first button with an enabled collider becomes the start selection.
		foreach (GameObject button in buttons)
		{
			if (button.GetComponent<Collider>().enabled)
			{
				Debug.Log("Activew: " + button.name);
				button.GetComponent<UIButtonKeys>().startsSelected = true;
				button.GetComponent<UIButtonKeys>().enabled = false;
				button.GetComponent<UIButtonKeys>().enabled = true;
				// An active selection is kept; the button then only receives a hover.
				if (!NGUITools.GetActive(UICamera.selectedObject))
				{
					UICamera.selectedObject = button;
				}
				else
				{
					UICamera.Notify(button, "OnHover", true);
				}
				break;
			}
		}
	}

	protected virtual void BeforeClose()
	{
	}

	public bool IsActive()
	{
		return base.gameObject.activeSelf && popupShown;
	}

	public void SlowHide(bool close = false)
	{
		// Unity's null check catches a dialog that is already destroyed.
		if (this == null)
		{
			Debug.LogWarning("Popup already terminated! Cannot slowHide");
			return;
		}
		CheckInvisiblePopups(mainUIPanel.depth);
		GuiBase.RunPopupQueue();
		BeforeClose();
		GuiSettings.RemovePostEffect(postEffect);
		// A shown dialog, or one already hiding, is hidden with animation; any other dialog is
		// hidden at once.
		if (popupShown || popupInHidingProcess)
		{
			// Cleared first so visible counts, GetLastVisiblePopup and Unpause's count already
			// exclude this dialog during the tween.
			popupShown = false;
			popupInHidingProcess = true;
			DisableButtons();
			if (GlobalSetup.alphaAnimationsPopups)
			{
				TweenAlpha.Begin(GetGameObject(), GuiSettings.ShowHideTime, 0f).from = 1f;
				foreach (UIPanel panel in panels)
				{
					TweenAlpha.Begin(panel.gameObject, GuiSettings.ShowHideTime, 0f);
				}
			}
			Vector3 shownPosition = GetAnimationObject().transform.localPosition;
			Vector3 hiddenPosition = shownPosition + new Vector3(0f, GuiSettings.ShowHidePositionClose, 0f);
			// Capped at the UI root height: with shown y 300, ShowHidePositionClose 500 and root
			// height 720, the target is 720, not 800.
			hiddenPosition.y = Mathf.Min(hiddenPosition.y, GuiBase.GetUIRootHeight());
			if (sidePanelForAnimation != null)
			{
				TweenScale tweenScale = TweenScale.Begin(sidePanelForAnimation.gameObject, GuiSettings.ShowHideTime, sidePanelForAnimation.GetZeroScale());
				tweenScale.from = sidePanelForAnimation.transform.localScale;
				tweenScale.method = UITweener.Method.BubblingOut;
				tweenScale.animationCurve = null;
			}
			TweenPosition tweenPosition = TweenPosition.Begin(GetAnimationObject(), GuiSettings.ShowHideTime, hiddenPosition);
			tweenPosition.from = shownPosition;
			tweenPosition.method = UITweener.Method.BubblingOut;
			tweenPosition.animationCurve = null;
			if (GuiSettings.HasPopupScaleAnimation())
			{
				TweenScale tweenScale2 = TweenScale.Begin(GetAnimationObject(), GuiSettings.ShowHideTime, new Vector3(0.7f, 1f, 1f));
				tweenScale2.method = UITweener.Method.BubblingOut;
				tweenScale2.animationCurve = null;
			}
			// Deactivation, onClose and unpausing wait for the tween to end; the close flag is
			// captured for that moment.
			EventDelegate.Set(tweenPosition.onFinished, delegate
			{
				GameObject gameObject = GetGameObject();
				popupInHidingProcess = false;
				if (close && onClose != null)
				{
					onClose();
				}
				Unpause();
				if (gameObject == null)
				{
					Debug.LogError("Game object already is null!");
				}
				else
				{
					NGUITools.SetActive(gameObject, false);
					if (close && !persistent)
					{
						// When not destroyed, the dialog stays deactivated for reuse.
						NGUITools.Destroy(gameObject);
					}
					ResetPopupPositions();
				}
			}, true);
			GuiSettings.PlayClosePopupSound();
		}
		else
		{
			// Not shown, so no tween: the dialog is deactivated immediately.
			DisableGameObject();
			if (close)
			{
				if (onClose != null)
				{
					onClose();
				}
				if (!persistent)
				{
					NGUITools.Destroy(GetGameObject());
				}
			}
		}
	}

	public void Close()
	{
		SlowHide(true);
	}

	protected void DisableButtons()
	{
		if (disableCollider != null)
		{
			disableCollider.SetActive(true);
			// Resized on each use so it still covers the root if its size has changed.
			disableColliderWidget.width = (int)GuiBase.GetUIRootWidth();
			disableColliderWidget.height = (int)GuiBase.GetUIRootHeight();
		}
		else
		{
			Debug.LogWarning("disable collider not found!");
		}
	}

	protected void EnableButtons()
	{
		if (disableCollider != null)
		{
			disableCollider.SetActive(false);
		}
		else
		{
			Debug.LogWarning("disable collider not found!");
		}
	}

	private int GetLastDepth()
	{
		if (GetVisiblePopupCount() > 0)
		{
			// Takes the last shown, settled entry in list order. With A shown at depth 790 and B
			// hiding, it returns 790, and a new dialog gets 1080 added.
			IngamePopup ingamePopup = popups[popups.Count - 1];
			foreach (IngamePopup popup in popups)
			{
				if (popup.popupShown && !popup.popupInHidingProcess)
				{
					ingamePopup = popup;
				}
			}
			if (!ingamePopup.popupShown || ingamePopup.popupInHidingProcess)
			{
				return PopupStartDepth;
			}
			return ingamePopup.mainUIPanel.depth;
		}
		return PopupStartDepth;
	}

	private static void CloseLast()
	{
		if (popups.Count > 0)
		{
			// Back acts only on the topmost shown dialog.
			IngamePopup lastVisiblePopup = GetLastVisiblePopup();
			if (lastVisiblePopup != null && lastVisiblePopup.popupShown)
			{
				lastVisiblePopup.OnEscape();
			}
			else
			{
			}
		}
		else
		{
			Debug.Log("No popups found!");
		}
	}

	internal void SetEscButton(UIButton toMapButton)
	{
		onEscButton = toMapButton;
	}

	private void OnEscape()
	{
		// Priority: mapped button, then a plain close if the dialog has any close route, else Back
		// is ignored.
		if (onEscButton != null)
		{
			Debug.Log("Executing on ESC command for " + base.name + ": " + onEscButton.name);
			EventDelegate.Execute(onEscButton.onClick);
		}
		else if (CloseCross != null || CloseButton != null || onClose != null)
		{
			Close();
		}
		else
		{
			Debug.Log("Unable to close via-Esc");
		}
	}

	public static int GetVisiblePopupCount()
	{
		if (popups.Count == 0)
		{
			return 0;
		}
		int count = 0;
		foreach (IngamePopup popup in popups)
		{
			// Dialogs mid-hide have popupShown false and are not counted.
			if (popup.popupShown)
			{
				count++;
			}
		}
		return count;
	}

	public static IngamePopup GetLastVisiblePopup()
	{
		// The last registered entry that is shown, passing over hidden ones; null when none is.
		for (int i = popups.Count - 1; i >= 0; i--)
		{
			if (popups[i].popupShown)
			{
				return popups[i];
			}
		}
		return null;
	}

	public static bool PopupsShown()
	{
		return GetVisiblePopupCount() > 0;
	}

	private static void CheckInvisiblePopups(int thisDepth)
	{
	}

	private static void ResetPopupPositions()
	{
		// Re-runs autofocus setup for every registered dialog; it moves none of them.
		foreach (IngamePopup popup in popups)
		{
			popup.StartAutoFocusButtonAnimation();
		}
	}

	public void Reset()
	{
		Debug.Log("Resetting popup:" + base.name);
	}

	public void SetAsPreloaded()
	{
		Debug.Log("SetAsPreloaded popup:" + base.name);
		// Places the dialog at 100000 on every axis, away from the visible UI.
		base.transform.localPosition = Vector3.one * 100000f;
	}
}
