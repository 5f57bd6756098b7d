/*
 * Shows a small popup with an item sprite and a line of text, used here for gold confirmations.
 */
using UnityEngine;
using System;

public class SmallItemPopup : IngamePopup
{
	public UILabel PopupName;
	public UISprite PopupItem;

	public void SetItem(string spriteName, string text)
	{
		PopupItem.spriteName = spriteName;
		PopupName.text = text;
	}
	
	public static void ShowPopup(string spriteName, string text, Action onClose = null)
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof (SmallItemPopup));
		if (prefab != null) {
			SmallItemPopup popup = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<SmallItemPopup>();
			popup.SetItem(spriteName, text);
			popup.onClose = onClose;
			popup.StartAnimation();
		} else
		{
			Debug.LogError("SmallItemPopup not found! Showing simple popup!");
			// The fallback shows only the text and drops onClose, so that callback never runs on
			// this path.
			ConfirmPopup.ShowPopup(text, string.Empty);
		}
	}
}
