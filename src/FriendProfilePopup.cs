/*
 * Shows a friend's photo, full name and a stats label, with buttons to send a gift, request one,
 * message, duel or unlock a level. ShowFriendProfilePopup creates a new copy under the popup
 * parent, hands it the friend and animates it in. SetFriendInfo starts the photo load and fills
 * the text, first at once and again when the additional data arrives. Duel and unlock only open a
 * confirm popup with fixed text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Object = UnityEngine.Object;

public class FriendProfilePopup : IngamePopup
{
    public UISprite Loading;
    public UITexture PhotoTexture;
    public UILabel FriendNameLabel;
    public UILabel StatsLabel;
    public UIButton SendGiftButton;
    public UIButton RequestGiftButton;
    public UIButton MessageButton;
    public UIButton UnlockButton;
    public UIButton DuelButton;

    private FriendInfo friendInfo;

    public static void ShowFriendProfilePopup(FriendInfo friendInfo, Action onClose = null)
    {
        var popup = PrefabLibrary.GetPopup(typeof(FriendProfilePopup));
        // Returns without showing anything when the prefab is missing, and onClose is not invoked
        // in that case.
        if (popup == null)
        {
            Debug.LogWarning("Popup not found: " + "FriendProfilePopup");
            return;
        }
        var popupWindow = NGUITools.AddChild(GuiBase.GetPopupParent(), popup.gameObject).GetComponent<FriendProfilePopup>();
        popupWindow.SetFriendInfo(friendInfo);
        popupWindow.onClose = onClose;
        popupWindow.StartAnimation();
    }

    protected override void ManualStart()
    {
    }

    public void SendGift()
    {
        SendGiftPopup.ShowPopup(friendInfo);
    }

    public void RequestGift()
    {
        var friendsList = new List<FriendInfo>();
        friendsList.Add(friendInfo);
        // Goes through the mass-gift request with a one-element list, passing Close as its
        // callback.
        AskMassGiftPopup.RequestGifts(friendsList, Close);
    }

    public void Message()
    {
        GuiBase.MessagePopup(friendInfo);
    }

    public void Duel()
    {
        ConfirmPopup.ShowPopup("Duels disabled", string.Empty);
    }

    public void UnlockLevel()
    {
        ConfirmPopup.ShowPopup("Unlock level (max unlocked level +1!)", string.Empty);
    }

    public void SetFriendInfo(FriendInfo newFriendInfo)
    {
        friendInfo = newFriendInfo;
        if (friendInfo != null)
        {
            friendInfo.GetPhoto(Loading.gameObject, PhotoTexture.gameObject, MonsterKind.None, 100, 100);
            FriendNameLabel.text = friendInfo.GetFullName();

            // Fills the label immediately with a null response so it isn't empty while
            // GetAdditionalData runs. SetText is then passed as that call's callback.
            SetText(null, newFriendInfo);
            friendInfo.GetAdditionalData(SetText);
        }
        else
        {
            Debug.LogError("Friend info = null");
        }
    }

    /// <summary>
    /// Builds the stats text from the stored friend's first and last name, each appended with
    /// Utils.AppendLine.
    /// </summary>
    private void SetText(FriendInfoResponse response, FriendInfo thisFriendInfo)
    {
        var resultBuilder = new StringBuilder(256);

        Utils.AppendLine(resultBuilder, friendInfo.GetName());
        Utils.AppendLine(resultBuilder, friendInfo.GetLastName());

        StatsLabel.text = resultBuilder.ToString();
    }
}
