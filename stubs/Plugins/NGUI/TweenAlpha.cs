// Stand-in for NGUI's TweenAlpha: fades a widget or panel (or a sprite renderer or material) from one alpha to another.
using UnityEngine;

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	private bool mCached;
	private UIRect mRect;
	private SpriteRenderer mSprite;
	private Material mMat;
	private float mAlpha = 1f;

	private void Cache()
	{
		mCached = true;
		mRect = GetComponent<UIRect>();
		mSprite = GetComponent<SpriteRenderer>();
		if (mRect == null && mSprite == null)
		{
			Renderer ren = GetComponent<Renderer>();
			if (ren != null)
			{
				mMat = ren.material;
			}
			if (mMat == null)
			{
				mRect = GetComponentInChildren<UIRect>();
			}
		}
	}

	public float value
	{
		get
		{
			if (!mCached)
			{
				Cache();
			}
			if (mRect != null)
			{
				return mRect.alpha;
			}
			if (mSprite != null)
			{
				return mSprite.color.a;
			}
			return mMat != null ? mMat.color.a : mAlpha;
		}
		set
		{
			if (!mCached)
			{
				Cache();
			}
			mAlpha = value;
			if (mRect != null)
			{
				mRect.alpha = value;
			}
			else if (mSprite != null)
			{
				Color c = mSprite.color;
				c.a = value;
				mSprite.color = c;
			}
			else if (mMat != null)
			{
				Color c = mMat.color;
				c.a = value;
				mMat.color = c;
			}
		}
	}

	protected override void OnUpdate(float factor, bool isFinished)
	{
		value = from + (to - from) * factor;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		comp.FinishIfInstant(duration);
		return comp;
	}
}
