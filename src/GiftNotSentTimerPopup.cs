/*
 * A popup holding a GiftTimer that closes it when the timer finishes. The close handler is hooked
 * in AfterStartAnimation, and ShowPopup creates a new instance.
 */
using System;
using UnityEngine;

public class GiftNotSentTimerPopup : IngamePopup
{
    public GiftTimer timer;

    protected override void AfterStartAnimation()
    {
        timer.onTimerFinish = Close;
    }

    public static void ShowPopup(Action close = null)
    {
        var popup = PrefabLibrary.GetPopup(typeof(GiftNotSentTimerPopup));

        var popupWindow = NGUITools.AddChild(GuiBase.GetPopupParent(), popup.gameObject).GetComponent<GiftNotSentTimerPopup>();
        popupWindow.onClose = close;
        popupWindow.StartAnimation();
    }
}
