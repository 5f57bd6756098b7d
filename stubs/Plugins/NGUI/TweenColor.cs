// Stand-in for NGUI's TweenColor: changes a widget's (or a sprite renderer's or material's) colour from one to another.
using UnityEngine;

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	private bool mCached;
	private UIWidget mWidget;
	private SpriteRenderer mSprite;
	private Material mMat;
	private Color mColor = Color.white;

	private void Cache()
	{
		mCached = true;
		mWidget = GetComponent<UIWidget>();
		if (mWidget != null)
		{
			return;
		}
		mSprite = GetComponent<SpriteRenderer>();
		if (mSprite != null)
		{
			return;
		}
		Renderer ren = GetComponent<Renderer>();
		if (ren != null)
		{
			mMat = ren.material;
		}
	}

	public Color value
	{
		get
		{
			if (!mCached)
			{
				Cache();
			}
			if (mWidget != null)
			{
				return mWidget.color;
			}
			if (mSprite != null)
			{
				return mSprite.color;
			}
			return mMat != null ? mMat.color : mColor;
		}
		set
		{
			if (!mCached)
			{
				Cache();
			}
			mColor = value;
			if (mWidget != null)
			{
				mWidget.color = value;
			}
			else if (mSprite != null)
			{
				mSprite.color = value;
			}
			else if (mMat != null)
			{
				mMat.color = value;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = new Color(
			from.r + (to.r - from.r) * factor,
			from.g + (to.g - from.g) * factor,
			from.b + (to.b - from.b) * factor,
			from.a + (to.a - from.a) * factor);
	}

	public static TweenColor Begin(GameObject go, float duration, Color color)
	{
		TweenColor comp = Begin<TweenColor>(go, duration);
		comp.from = comp.value;
		comp.to = color;
		comp.FinishIfInstant(duration);
		return comp;
	}
}
