// Stand-in for NGUI's NGUIText: the colour parser that the scripts call.
using System.Globalization;
using UnityEngine;

public static class NGUIText
{
	/// <summary>
	/// Reads six hex digits RRGGBB at offset; alpha is 1. Bad text gives black.
	/// </summary>
	public static Color ParseColor(string text, int offset = 0)
	{
		int rgb;
		if (text == null || text.Length < offset + 6 || !int.TryParse(text.Substring(offset, 6), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgb))
		{
			return Color.black;
		}
		return new Color(((rgb >> 16) & 255) / 255f, ((rgb >> 8) & 255) / 255f, (rgb & 255) / 255f, 1f);
	}
}
