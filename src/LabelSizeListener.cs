using UnityEngine;

/// <summary>
/// Fits a button's background to its label's text, with padding.
/// </summary>
public class LabelSizeListener : MonoBehaviour
{
	/// <summary>
	/// The text is taken as half a font size wide per character: 10 characters at size 20 and
	/// padX 40 give a width of 140.
	/// </summary>
	public static void SetButtonSize(UISprite back, UILabel label, int padX, int padY)
	{
		if (back == null || label == null)
		{
			return;
		}
		int length = string.IsNullOrEmpty(label.text) ? 0 : label.text.Length;
		back.width = (int)Mathf.Ceil(length * label.fontSize * 0.5f) + padX;
		back.height = label.fontSize + padY;
	}
}
