// Stand-in for NGUI's UITooltip: holds the tooltip text shown (null: hidden).
using UnityEngine;

public class UITooltip : MonoBehaviour
{
	public static string shownText;

	public static void ShowText(string text)
	{
		shownText = string.IsNullOrEmpty(text) ? null : text;
	}
}
