/*
 * A popup with no behaviour of its own; ShowPopup instantiates it, stores the close callback and
 * animates it in.
 */
using System;
using UnityEngine;

public class GiftSentPopup : IngamePopup
{
    public static void ShowPopup(Action close = null)
    {
        var popup = PrefabLibrary.GetPopup(typeof(GiftSentPopup));

        var popupWindow = NGUITools.AddChild(GuiBase.GetPopupParent(), popup.gameObject).GetComponent<GiftSentPopup>();
        popupWindow.onClose = close;
        popupWindow.StartAnimation();
    }
}
