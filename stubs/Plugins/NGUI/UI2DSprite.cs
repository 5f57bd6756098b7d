// Stand-in for NGUI's UI2DSprite: a widget that shows an engine sprite.
using UnityEngine;

public class UI2DSprite : UIBasicSprite
{
	private Sprite mSprite;

	public Sprite sprite2D
	{
		get { return mSprite; }
		set { mSprite = value; }
	}

	public override void MakePixelPerfect()
	{
		if (mSprite != null)
		{
			Rect rect = mSprite.textureRect;
			SetPixelSize(Mathf.RoundToInt(rect.width), Mathf.RoundToInt(rect.height));
		}
	}
}
