// Stand-in for NGUI's UIBasicSprite: the drawing type and fill amount that sprites and textures share, held as data.
using UnityEngine;

public abstract class UIBasicSprite : UIWidget
{
	public enum Type
	{
		Simple,
		Sliced,
		Tiled,
		Filled,
		Advanced
	}

	public enum AdvancedType
	{
		Invisible,
		Sliced,
		Tiled
	}

	public AdvancedType centerType = AdvancedType.Sliced;
	public AdvancedType leftType = AdvancedType.Sliced;
	public AdvancedType rightType = AdvancedType.Sliced;
	public AdvancedType bottomType = AdvancedType.Sliced;
	public AdvancedType topType = AdvancedType.Sliced;

	private Type mType = Type.Simple;
	private float mFillAmount = 1f;

	public virtual Type type
	{
		get { return mType; }
		set { mType = value; }
	}

	public float fillAmount
	{
		get { return mFillAmount; }
		set { mFillAmount = Mathf.Clamp01(value); }
	}

	/// <summary>
	/// Sets the size to the art's pixel size, as simple and filled sprites do.
	/// </summary>
	protected void SetPixelSize(int w, int h)
	{
		if (w > 0 && h > 0 && (mType == Type.Simple || mType == Type.Filled))
		{
			SetSize(w, h);
		}
	}
}
