// Stand-in for NGUI's UIWidget: a rectangle on the UI that holds its colour and alpha, size, depth and pivot; nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
	public enum Pivot
	{
		TopLeft,
		Top,
		TopRight,
		Left,
		Center,
		Right,
		BottomLeft,
		Bottom,
		BottomRight
	}

	public enum AspectRatioSource
	{
		Free,
		BasedOnWidth,
		BasedOnHeight
	}

	public AspectRatioSource keepAspectRatio = AspectRatioSource.Free;
	public float aspectRatio = 1f;
	public bool autoResizeBoxCollider;

	private Color mColor = Color.white;
	private Pivot mPivot = Pivot.Center;
	private int mWidth = 100;
	private int mHeight = 100;
	private int mDepth;

	public Color color
	{
		get { return mColor; }
		set { mColor = value; }
	}

	public override float alpha
	{
		get { return mColor.a; }
		set { mColor.a = value; }
	}

	public int width
	{
		get { return mWidth; }
		set { SetSize(value, keepAspectRatio == AspectRatioSource.BasedOnWidth ? Mathf.RoundToInt(value / aspectRatio) : mHeight); }
	}

	public int height
	{
		get { return mHeight; }
		set { SetSize(keepAspectRatio == AspectRatioSource.BasedOnHeight ? Mathf.RoundToInt(value * aspectRatio) : mWidth, value); }
	}

	public int depth
	{
		get { return mDepth; }
		set { mDepth = value; }
	}

	public Pivot pivot
	{
		get { return mPivot; }
		set { mPivot = value; }
	}

	/// <summary>
	/// Where the pivot sits in the rectangle: x 0 left to 1 right, y 0 bottom to 1 top.
	/// </summary>
	public Vector2 pivotOffset
	{
		get
		{
			int p = (int)mPivot;
			return new Vector2((p % 3) * 0.5f, 1f - (p / 3) * 0.5f);
		}
	}

	protected void SetSize(int w, int h)
	{
		mWidth = Mathf.Max(w, 2);
		mHeight = Mathf.Max(h, 2);
		if (keepAspectRatio == AspectRatioSource.Free)
		{
			aspectRatio = (float)mWidth / mHeight;
		}
		if (autoResizeBoxCollider)
		{
			NGUITools.UpdateWidgetCollider(gameObject);
		}
	}

	/// <summary>
	/// Sizes the widget to its art; a plain widget has none.
	/// </summary>
	public virtual void MakePixelPerfect()
	{
	}
}
