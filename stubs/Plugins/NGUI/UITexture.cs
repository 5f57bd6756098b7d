// Stand-in for NGUI's UITexture: a widget that shows a texture.
using UnityEngine;

public class UITexture : UIBasicSprite
{
	private Texture mTexture;

	public Texture mainTexture
	{
		get { return mTexture; }
		set { mTexture = value; }
	}

	public override void MakePixelPerfect()
	{
		if (mTexture != null)
		{
			SetPixelSize(mTexture.width, mTexture.height);
		}
	}
}
