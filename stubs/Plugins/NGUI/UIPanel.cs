// Stand-in for NGUI's UIPanel: a group of widgets with its own alpha and depth.
using UnityEngine;

public class UIPanel : UIRect
{
	private float mAlpha = 1f;
	private int mDepth;

	public override float alpha
	{
		get { return mAlpha; }
		set { mAlpha = Mathf.Clamp01(value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	/// <summary>
	/// Nothing is drawn, so there is nothing to rebuild.
	/// </summary>
	public void Refresh()
	{
	}
}
