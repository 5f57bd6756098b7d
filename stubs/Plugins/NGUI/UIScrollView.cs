// Stand-in for NGUI's UIScrollView: a scrolled area whose scroll amount is held as data (0 top-left, 1 bottom-right).
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	private Vector2 mDragAmount;

	public Vector2 dragAmount
	{
		get { return mDragAmount; }
	}

	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		mDragAmount = new Vector2(Mathf.Clamp01(x), Mathf.Clamp01(y));
	}

	public void ResetPosition()
	{
		SetDragAmount(0f, 0f, false);
	}

	/// <summary>
	/// Nothing is drawn, so there are no scroll bars to move.
	/// </summary>
	public void UpdatePosition()
	{
	}
}
