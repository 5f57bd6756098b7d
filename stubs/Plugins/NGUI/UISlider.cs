// Stand-in for NGUI's UISlider: a progress bar that the UI camera's drag moves, by the drag's share of the foreground's width.
using UnityEngine;

public class UISlider : UIProgressBar
{
	void OnDrag(Vector2 delta)
	{
		value += delta.x / foregroundWidget.width;
	}
}
