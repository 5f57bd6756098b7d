/*
 * Opens a prefab popup with no logic of its own and runs the given action when it closes.
 */
using System;
using UnityEngine;

public class MultipleGiftSentPopup : IngamePopup
{
    public static void ShowPopup(Action close = null)
    {
        IngamePopup prefab = PrefabLibrary.GetPopup(typeof (MultipleGiftSentPopup));
        MultipleGiftSentPopup popup = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<MultipleGiftSentPopup>();
        popup.onClose = close;
        popup.StartAnimation();
    }
}
