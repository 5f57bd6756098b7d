/*
 * Popup for sending a life gift to a single friend. ShowPopup builds it only when gifts can be
 * sent now, otherwise routing to a timer or invite popup; SetFriendInfo fills the photo and name,
 * and the send button reuses SendMassGiftPopup.SendGifts with a one-friend list, closing this
 * popup through Close.
 */
using UnityEngine;

public class SendGiftPopup : IngamePopup {

    public UISprite Loading;

    public UITexture PhotoTexture;
    public UILabel FriendNameLabel;

    public UIButton SendGiftButton;

    FriendInfo friendInfo;

    System.Collections.Generic.List<FriendInfo> checkedFriends;

    #region static
    public static void ShowPopup(FriendInfo friendInfo, System.Action onClose=null)
    {
        if (Auth.CanGiftsBeSentNow())
        {
            var prefab = PrefabLibrary.GetPopup(typeof(SendGiftPopup));
            var popup = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<SendGiftPopup>();
            popup.SetFriendInfo(friendInfo);
            popup.onClose = onClose;
            popup.StartAnimation();
        } else
        {
            // If gifting is possible in principle but not right now, the timer popup shows;
            // otherwise the invite popup does.
            if (Auth.CanGiftsBeSentInGeneral()) {
                GiftNotSentTimerPopup.ShowPopup(onClose);

            } else {
                GiftNotSentInvitePopup.ShowPopup(onClose);
            }
            
        }
    }
    #endregion

    protected override void ManualStart() {
        UIEventListener.Get(SendGiftButton.gameObject).onClick = (go) =>
        {

            var list = new System.Collections.Generic.List<FriendInfo>();
            list.Add(friendInfo);
            SendMassGiftPopup.SendGifts(list, Close);
        };
    }



    public void SetFriendInfo(FriendInfo newFriendInfo) {
        // A null friend is logged and replaced with a placeholder so the photo and name calls
        // below still have an object.
        if (newFriendInfo == null) {
            Debug.LogError("Sending gift to null?!");
            newFriendInfo = new FriendInfo { name = string.Empty, lastName = "Secret", uid = string.Empty };
        }

        friendInfo = newFriendInfo;

        friendInfo.GetPhoto(Loading.gameObject, PhotoTexture.gameObject, MonsterKind.None);
        FriendNameLabel.text = friendInfo.GetFullName();
    }
}
