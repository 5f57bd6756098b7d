// Stand-in for NGUI's UIScrollView: a scrolled area; nothing is drawn, so nothing scrolls.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	/// <summary>
	/// Nothing is drawn or scrolled here, so there is no position to reset.
	/// </summary>
	public void ResetPosition()
	{
	}

	/// <summary>
	/// Nothing is drawn, so there are no scroll bars to move.
	/// </summary>
	public void UpdatePosition()
	{
	}
}
