// Stand-in for NGUI's UILabel (with the game's text deformation settings): a widget that holds its text and text styling.
using System.Text.RegularExpressions;
using UnityEngine;

public class UILabel : UIWidget
{
	public enum DeformationStyle
	{
		None,
		Radial,
		RadialPlain,
		Wave,
		Sin,
		Vertical,
		Squeez,
		RandomRotate
	}

	public float deformationStyleValue;

	private string mText = "";
	private Color mEffectColor = Color.black;
	private Color mGradientBottom = new Color(0.7f, 0.7f, 0.7f, 1f);
	private int mFontSize = 16;

	public string text
	{
		get { return mText; }
		set { mText = value ?? ""; }
	}

	public Color effectColor
	{
		get { return mEffectColor; }
		set { mEffectColor = value; }
	}

	public Color gradientBottom
	{
		get { return mGradientBottom; }
		set { mGradientBottom = value; }
	}

	public int fontSize
	{
		get { return mFontSize; }
		set { mFontSize = value; }
	}

	/// <summary>
	/// Nothing is laid out, so the position is not used: the first [url=...] link of the text.
	/// </summary>
	public string GetUrlAtPosition(Vector3 worldPos)
	{
		Match m = Regex.Match(mText, @"\[url=([^\]]*)\]");
		return m.Success ? m.Groups[1].Value : null;
	}
}
