/*
 * Switches the UIRoot's manual width and height between the wide and tall presets on every resize,
 * also in edit mode. It then refreshes GuiBase's resize factor.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UIRootWide : ScreenSizeListener
{
	public UIRoot uiRoot;

	public int wideWidth = 960;

	public int wideHeight = 960;

	public int tallWidth = 720;

	public int tallHeight = 1280;

	private void Awake()
	{
		// This Awake hides the base one, so calling base.Awake is what keeps the resize
		// subscription.
		base.Awake();
	}

	protected override void OnResize()
	{
		if (this.uiRoot != null)
		{
			bool isWide = ScreenSizeListener.IsWide();
			if (isWide)
			{
				this.uiRoot.manualHeight = this.wideHeight;
				this.uiRoot.manualWidth = this.wideWidth;
			}
			else
			{
				this.uiRoot.manualHeight = this.tallHeight;
				this.uiRoot.manualWidth = this.tallWidth;
			}
			GuiBase.UpdateResizeKoef();
		}
	}
}
