/*
 * Builds a popup that asks friends for gifts, filling up to maxItemCount checkbox buttons with
 * randomly drawn friends, each of whom starts out checked. ResetRandomFriends fills a pool, and
 * GetRandomFriend draws from it without repeats. UpdateFriendList then hands those friends to
 * buttons, which are either reused, taken from the panel's existing children, or newly created.
 * CheckboxCallback keeps checkedFriends in step with the checkboxes, and the send button passes
 * that list to RequestGifts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AskMassGiftPopup : IngamePopup {
    public FriendButton extistingFriendButtonPrefab;
    public GameObject existingFriendsPanel;

    public UIButton sendGiftsButton;

    /// <summary>
    /// Pool of friends not yet given to a button, keyed by uid; GetRandomFriend removes each pick
    /// so no friend appears on two buttons.
    /// </summary>
    private DictionaryFixed<string, FriendInfo> availableRandomFriends = new DictionaryFixed<string, FriendInfo>();
    /// <summary>
    /// Friends whose checkbox is ticked; CheckboxCallback keeps each entry unique, and RequestGifts
    /// sends to exactly these.
    /// </summary>
    private List<FriendInfo> checkedFriends = new List<FriendInfo>();

    private List<FriendButton> friendButtonsList = new List<FriendButton>();
    public int spacing = 144;
    public int spacingY = 190;
    public int paddingX = -144;
    public int paddingY = 90;

    public int maxItemCount = 6;
    /// <summary>
    /// Number of slots that can actually be filled, recomputed by ResetRandomFriends as
    /// min(maxItemCount, pool size).
    /// </summary>
    private int totalFriendsFound = 6;

    public static void ShowPopup(Action onClose = null) {
        var prefab = PrefabLibrary.GetPopup(typeof(AskMassGiftPopup));
        AskMassGiftPopup popup = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<AskMassGiftPopup>();
        // The friend list is filled before onClose is assigned and before the open animation
        // starts.
        popup.UpdateFriendList();
        popup.onClose = onClose;
        popup.StartAnimation();
    }

    protected override void ManualStart() {
        UIEventListener.Get(sendGiftsButton.gameObject).onClick = (GameObject go) => {
            RequestGifts(checkedFriends, Close);
        };
    }

    /// <summary>
    /// Static, so other code can send a request for any list. The close action becomes the
    /// confirmation popup's onClose, so this popup closes only after the confirmation is dismissed.
    /// With an empty list it only shows a prompt and stays open.
    /// </summary>
    public static void RequestGifts(List<FriendInfo> checkedFriends, Action close) {
        if (checkedFriends.Count > 0) {
            Friends.GiveGiftRequest(checkedFriends, GiftType.GIFT, string.Empty);
            ConfirmPopup.ShowPopup(string.Format(Localization.Get("GiftRequestWasSent"), checkedFriends.Count), null, null, close);
        } else {
            ConfirmPopup.ShowPopup(Localization.Get("PickFriend"));
        }
    }

    internal void UpdateFriendList() {
        // The pool is rebuilt on every update, so friends drawn in a previous update can be drawn
        // again.
        ResetRandomFriends();

        // The first branch reuses buttons this popup already manages and only gives them new
        // friends.
        if (friendButtonsList != null && friendButtonsList.Count > 0) {
            Debug.Log("friend list not empty!");
            foreach (FriendButton button in friendButtonsList) {
                button.SetFriendInfo(GetRandomFriend());
                button.Reset();
            }
        } else if (existingFriendsPanel.transform.childCount > 0) {
            Debug.Log("Children found, but list is empty");
            int slot = 0;
            foreach (FriendButton button in existingFriendsPanel.GetComponentsInChildren<FriendButton>()) {
                SetPosition(button, slot);
                friendButtonsList.Add(button);
                button.CheckboxCallback(CheckboxCallback);
                // May receive null once the pool runs out before the children do.
                button.SetFriendInfo(GetRandomFriend());
                button.Reset();
                CheckboxCallback(button.friendInfo, true);
                button.CheckboxCheck(checkedFriends);
                slot++;
            }
        } else {
            AddFriendButtons();
        }
    }

    private FriendInfo GetRandomFriend() {
        // Returns null when the pool is empty. Callers must handle that null.
        if (availableRandomFriends.Count == 0) {
            Debug.Log("Available friends count = 0");
            return null;

        }
        int index = UnityEngine.Random.Range(0, availableRandomFriends.Count);
        // The values are copied into a list on each call so a random index can be used.
        List<FriendInfo> friendInfoList = new List<FriendInfo>(availableRandomFriends.Values);
        FriendInfo info = friendInfoList[index];
        availableRandomFriends.Remove(info.uid);
        return info;
    }

    private void ResetRandomFriends() {
        availableRandomFriends.Clear();
        totalFriendsFound = 0;

        // Online friends go into the pool first.
        foreach (FriendInfo friend in Friends.GetFriends()) {
            if (friend.online) {
                availableRandomFriends[friend.uid] = friend;
            }
        }

        // Offline friends are added only when fewer than 6 friends are online and not everyone is
        // online. For example, 2 online out of 10 gives a pool of 10, while 8 online gives a pool
        // of 8.
        if (availableRandomFriends.Count < 6 && availableRandomFriends.Count < Friends.GetFriends().Count) {
            foreach (FriendInfo friend in Friends.GetFriends()) {
                if (!friend.online) {
                    availableRandomFriends[friend.uid] = friend;
                }
            }
        }

        // With no friends at all, the invite popup opens, and this popup is passed to it as its
        // close action.
        if (availableRandomFriends.Count == 0) {
            GiftNotSentInvitePopup.ShowPopup(Close);
            Debug.Log("No friends found to ask lives!!");
        }

        totalFriendsFound = Math.Min(maxItemCount, availableRandomFriends.Count);

        if (totalFriendsFound == 0) {
            Close();
        }
    }

    /// <summary>
    /// Creates one button per slot. When the pool has fewer friends than slots, the remaining slots
    /// are skipped, so 3 friends with maxItemCount 6 give 3 buttons and 3 logged errors.
    /// </summary>
    private void AddFriendButtons() {
        friendButtonsList = new List<FriendButton>();
        for (int slot = 0; slot < this.maxItemCount; slot++) {
            AddFriendButton(slot);
        }
    }

    /// <summary>
    /// Adds a friend only once when checked, and removes the friend when unchecked.
    /// </summary>
    private void CheckboxCallback(FriendInfo friendInfo, bool isChecked) {
        if (isChecked) {
            if (!checkedFriends.Contains(friendInfo)) {
                checkedFriends.Add(friendInfo);
            }
        } else {
            checkedFriends.Remove(friendInfo);
        }
    }

    private void AddFriendButton(int slot) {
        FriendInfo randomFriend = GetRandomFriend();

        if (randomFriend != null) {
            FriendButton friend = NGUITools.AddChild(existingFriendsPanel, extistingFriendButtonPrefab.gameObject).GetComponent<FriendButton>();
            SetPosition(friend, slot);
            friend.CheckboxCallback(CheckboxCallback);
            friend.SetFriendInfo(randomFriend);
            // A new button starts checked. CheckboxCheck then makes the checkbox match
            // checkedFriends.
            CheckboxCallback(friend.friendInfo, true);
            friend.CheckboxCheck(checkedFriends);

            friendButtonsList.Add(friend);
        } else {
            Debug.LogError("Trying to add null friend to position: " + slot);

        }
    }

    private void SetPosition(FriendButton friend, int slot) {

        // Slots fill rows of maxItemCount/2 columns. If that is 0, which happens when maxItemCount
        // is 0 or 1, 3 columns are used.
        int rowSize = maxItemCount / 2;

        if (rowSize == 0) {
            rowSize = 3;
        }

        // With the defaults (rowSize 3), slot 4 sits in column 1, row 1, so x = -144 + 144 = 0 and
        // y = 90 - 190 = -100. The z value is -1.
        friend.transform.localPosition = new Vector3(paddingX + (slot % (rowSize)) * spacing, paddingY - (slot / rowSize) * spacingY, -1);


        friend.slotNumber = slot;
    }

    public void SetFriends() {
    }
}
