/*
 * Lets the player type a gift card code and submit it, closing the popup afterwards.
 */
using UnityEngine;
using System;

public class GiftCardPopup : IngamePopup
{
	public UIInput message;

	public static void ShowPopup(Action close = null)
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof (GiftCardPopup));
		GiftCardPopup popup = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<GiftCardPopup>();
		popup.onClose = close;
		popup.StartAnimation();
	}

	protected override void ManualAwake()
	{
		message.value = string.Empty;
		// Selecting the input gives it keyboard focus as soon as the popup exists.
		UICamera.selectedObject = message.gameObject;
	}

	public void ActivateGiftCard()
	{
		// The popup closes right after passing the text on, whatever Integration does with it.
		Integration.ActivateGiftCard(message.value);
        Close();
	}
}
