/*
 * Base for components that react to screen resizes. OnResize runs on Start, on each enable and
 * whenever UICamera reports a resize; the subscription is added in Awake and removed in OnDestroy.
 * Static helpers give the aspect ratio, a wide test and a popup fit test.
 */
using System;
using UnityEngine;

public abstract class ScreenSizeListener : MonoBehaviour
{
	internal void Awake()
	{
		UICamera.onScreenResize = (UICamera.OnScreenResize)Delegate.Combine(UICamera.onScreenResize, new UICamera.OnScreenResize(this.OnResize));
	}

	private void OnDestroy()
	{
		UICamera.onScreenResize = (UICamera.OnScreenResize)Delegate.Remove(UICamera.onScreenResize, new UICamera.OnScreenResize(this.OnResize));
	}

	private void Start()
	{
		this.OnResize();
	}

	private void OnEnable()
	{
		this.OnResize();
	}

	public static float GetScreenKoef()
	{
		// A zero height falls back to 16:9 instead of dividing by zero.
		if (Screen.height == 0)
		{
			return 16f / 9f;
		}
		return (float)Screen.width / (float)Screen.height;
	}

	public static bool IsWide()
	{
		// A square screen counts as wide.
		return ScreenSizeListener.GetScreenKoef() >= 1f;
	}

	/// <summary>
	/// A popup fits when its wideScreen flag matches the orientation and the UI root is at least
	/// minWideScreenWidth wide. With a positive minimum it also fits whenever that width is met.
	/// Example: minimum 800 with root 900 fits in either orientation; minimum 0 fits only in the
	/// matching orientation.
	/// </summary>
	public static bool Fits(IngamePopup ingamePopup)
	{
		float rootWidth = GuiBase.GetUIRootWidth();
		bool isWide = ScreenSizeListener.IsWide();
		bool wideEnough = rootWidth >= ingamePopup.minWideScreenWidth;
		bool hasMinimum = ingamePopup.minWideScreenWidth > 0;
		bool orientationMatches = ingamePopup.wideScreen == isWide;
		bool minimumMet = hasMinimum && wideEnough;
		return (orientationMatches && wideEnough) || minimumMet;
	}

	protected abstract void OnResize();
}
