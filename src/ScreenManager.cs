/*
 * Polls the screen every frame and, when its size or full-screen state changes, runs the resize
 * chain. The chain calls onScreenSizeChanged, UIOptimizedAnchor.OnResize and
 * GuiBase.UpdateResizeKoef, then does one more anchor pass 0.1 seconds later. Awake registers the
 * instance as GuiBase.screenManager and runs the chain once.
 */
using System.Collections;
using UnityEngine;

public class ScreenManager : MonoBehaviour
{
	public OnScreenSizeChange onScreenSizeChanged;

	private Vector2 lastScreenSize;

	private bool lastScreenState;

	private void Awake()
	{
		GuiBase.screenManager = this;
		this.lastScreenSize = new Vector2(0f, 0f);
		this.ResizeScreen();
	}

	private void Update()
	{
		Vector2 screenSize = new Vector2(Screen.width, Screen.height);
		if (this.lastScreenSize != screenSize || this.lastScreenState != Screen.fullScreen)
		{
			this.ResizeScreen();
		}
	}

	public void ResizeScreen()
	{
		Vector2 screenSize = new Vector2(Screen.width, Screen.height);
		// Stored before notifying, so Update sees no change on the next frame and doesn't repeat
		// the chain.
		this.lastScreenSize = screenSize;
		this.lastScreenState = Screen.fullScreen;
		if (this.onScreenSizeChanged != null)
		{
			this.onScreenSizeChanged();
		}
		UIOptimizedAnchor.OnResize();
		GuiBase.UpdateResizeKoef();
		base.StartCoroutine(this.ResizeOnceMore());
	}

	private IEnumerator ResizeOnceMore()
	{
		yield return new WaitForSeconds(0.1f);
		UIOptimizedAnchor.OnResize();
		yield break;
	}
}
