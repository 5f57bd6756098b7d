/*
 * A popup whose invite button closes it and then opens the simple invite-friends popup. ShowPopup
 * creates a fresh instance under the popup parent, with an optional close callback.
 */
using System;
using UnityEngine;

public class GiftNotSentInvitePopup : IngamePopup
{
    public UIButton inviteButton; 

    protected override void ManualStart()
    {
        UIEventListener.Get(inviteButton.gameObject).onClick = go =>
        {
            Close();
            InviteFriendsSimplePopup.ShowPopup();
        };
    }

    public static void ShowPopup(Action close = null)
    {
        var popup = PrefabLibrary.GetPopup(typeof(GiftNotSentInvitePopup));

        var popupWindow = NGUITools.AddChild(GuiBase.GetPopupParent(), popup.gameObject).GetComponent<GiftNotSentInvitePopup>();
        popupWindow.onClose = close;
        popupWindow.StartAnimation();
    }
}
