using UnityEngine;

/// <summary>
/// Re-anchors the UI after a screen size change.
/// </summary>
public static class UIOptimizedAnchor
{
	/// <summary>
	/// Tells the resize listeners, then moves every anchored rect to its anchors again.
	/// </summary>
	public static void OnResize()
	{
		if (UICamera.onScreenResize != null)
		{
			UICamera.onScreenResize();
		}
		foreach (Object rect in Object.FindObjectsOfType(typeof(UIRect)))
		{
			((UIRect)rect).UpdateAnchors();
		}
	}
}
