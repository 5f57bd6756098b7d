/*
 * Lets the player send life gifts to several friends at once. ShowPopup stores optional predefined
 * friends and fills the popup; ResetRandomFriends builds a uid-keyed pool of candidates, and
 * UpdateFriendList draws from it without repeats to fill buttons that are reused, adopted from the
 * panel, or created. Every shown friend is added to checkedFriends, which checkbox callbacks keep
 * in sync, and the send button passes that list to SendGifts, a static routine SendGiftPopup also
 * calls.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Popup that offers up to maxItemCount friends as gift targets; every friend placed on a
/// button starts checked.
/// </summary>
public class SendMassGiftPopup : IngamePopup {
    public FriendButton extistingFriendButtonPrefab;
    public GameObject existingFriendsPanel;

    public UIButton reloadButton;
    public UIButton sendGiftsButton;

    /// <summary>
    /// Keyed by uid, so a friend added by several fill steps appears once; GetRandomFriend removes
    /// each pick.
    /// </summary>
    DictionaryFixed<string, FriendInfo> availableRandomFriends = new DictionaryFixed<string, FriendInfo>();


    /// <summary>
    /// Friends currently ticked; the send button hands this same list to SendGifts.
    /// </summary>
    List<FriendInfo> checkedFriends = new List<FriendInfo>();

    public int spacing = 72 * 2;

    List<FriendButton> friendButtonsList = new List<FriendButton>();
    public int spacingY = 190;
    public int paddingX = -72 * 2;
    public int paddingY = 90;
    public int maxItemCount = 6;

    /// <summary>
    /// Recomputed by ResetRandomFriends as min(maxItemCount, pool size) before AddFriendButtons
    /// reads it.
    /// </summary>
    int totalFriendsFound = 6;


    List<FriendInfo> predefinedFriends = new List<FriendInfo>();

    #region static

    public static void ShowPopup(List<FriendInfo> list=null, System.Action onClose=null)
    {
        
        if (Auth.CanGiftsBeSentNow())
        {
            var prefab = PrefabLibrary.GetPopup(typeof(SendMassGiftPopup));
            // Without a prefab nothing is shown and onClose is not called.
            if (prefab == null){
                Debug.LogError("SendMassGiftPopup not found!");
                return;
            }
            var popup = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<SendMassGiftPopup>();
            // Predefined friends are stored before ReloadFriends because ResetRandomFriends reads
            // them.
            popup.SetPredefinedFriends(list);
            popup.ReloadFriends();
            popup.onClose = onClose;
            popup.StartAnimation();
        } else
        {
            if (Auth.CanGiftsBeSentInGeneral()) {
                GiftNotSentTimerPopup.ShowPopup(onClose);

            } else {
                GiftNotSentInvitePopup.ShowPopup(onClose);
            }
            
        }
    }
    #endregion

    void SetPredefinedFriends(List<FriendInfo> list) {
        predefinedFriends = list;
    }

    #region overrides
    protected override void ManualStart() {
        if (reloadButton != null) {
            UIEventListener.Get(reloadButton.gameObject).onClick = (go) => {
                ReloadFriends();
            };
        }
        UIEventListener.Get(sendGiftsButton.gameObject).onClick = (go) =>
        {
            SendGifts(checkedFriends, Close);
        };
        
    }
    #endregion

    /// <summary>
    /// With one checked friend the single-gift confirmation shows, with more the multiple one; the
    /// confirmation opens before the LIFE gift request is issued and receives close. An empty list
    /// opens PickAFriendPopup and leaves this popup open.
    /// </summary>
    public static void SendGifts(List<FriendInfo> checkedFriends, System.Action close){
        if (Auth.CanGiftsBeSentNow())
        {
            if (checkedFriends.Count > 0)
            {
                if (checkedFriends.Count > 1) {
                    MultipleGiftSentPopup.ShowPopup(close);
                } else {
                    GiftSentPopup.ShowPopup(close);
                }

                Friends.GiveGiftRequest(checkedFriends, GiftType.LIFE);
            }
            else
            {
                PickAFriendPopup.ShowPopup();
            }
        }
        else
        {
            if (Auth.CanGiftsBeSentInGeneral()) {
                GiftNotSentTimerPopup.ShowPopup(close);

            } else {
                GiftNotSentInvitePopup.ShowPopup(close);
            }

        }
    }

    /// <summary>
    /// When gifts cannot be sent now, the button layout is left unchanged.
    /// </summary>
    internal void ReloadFriends() {
        if (Auth.CanGiftsBeSentNow())
        {
            UpdateFriendList();
            
        }
        else
        {
        }
    }


    internal void UpdateFriendList()
    {
        // Rebuilds the pool, then fills buttons down one of three paths: refill buttons already
        // tracked, adopt FriendButtons found under the panel while the list is empty, or create
        // new ones.
        ResetRandomFriends();
        if (friendButtonsList != null && friendButtonsList.Count > 0){
            Debug.Log("friend list not empty!");
            // Cleared first so friends from the previous fill do not stay checked; each button's
            // friend is then re-added as checked.
            checkedFriends.Clear();
            foreach (FriendButton button in friendButtonsList){
                button.SetFriendInfo(GetRandomFriend());
                button.Reset();
                CheckboxCallback(button.friendInfo, true);
                button.CheckboxCheck(checkedFriends);
            }
        } else if (existingFriendsPanel.transform.childCount > 0){
            Debug.Log("Children found, but list is empty");
            int slot = 0;
            // Adopted buttons get positions, slots and the checkbox callback once here; later
            // reloads find the list filled and take the first branch.
            foreach (FriendButton button in existingFriendsPanel.GetComponentsInChildren<FriendButton>()){
                SetPosition(button, slot);
                friendButtonsList.Add(button);
                button.CheckboxCallback(CheckboxCallback);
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

    FriendInfo GetRandomFriend()
    {
        // An empty pool yields null, which callers pass on to a button or log.
        if (availableRandomFriends.Count == 0){
            return null;
        }

        // Range with int arguments excludes the maximum, so index stays within the copied values;
        // removing by uid works because every entry is keyed by its uid.
        int index  = UnityEngine.Random.Range(0, availableRandomFriends.Count);
        List<FriendInfo> values = new List<FriendInfo>(availableRandomFriends.Values);
        FriendInfo friendInfo = values[index];
        availableRandomFriends.Remove(friendInfo.uid);
        return friendInfo;
    }


    void ResetRandomFriends()
    {

        availableRandomFriends.Clear();

        totalFriendsFound = 0;

        // Predefined friends go in first, whatever their lives or online state.
        if (predefinedFriends != null && predefinedFriends.Count > 0) {
            foreach (var friend in predefinedFriends) {
                if (friend != null) {
                    availableRandomFriends[friend.uid] = friend;
                } else {
                    Debug.LogError("FriendInfo is null, while loading predefined friends in mass send list!");
                }
            }
        }

        foreach (var item in Friends.GetFriends())
        {
            // First choice: online friends with loaded data and fewer lives than
            // RubySetup.MaxLives.
            if (item.online && item.friendInfoResponse != null && item.friendInfoResponse.livesAmount < RubySetup.MaxLives){
                availableRandomFriends[item.uid] = item;
            }
        }

        // Each further step runs only while the pool is below maxItemCount and smaller than the
        // friend list, and a step adds every match, so the pool can exceed maxItemCount. Example:
        // maxItemCount 6, 2 eligible online, 3 eligible offline, 10 friends: after this step the
        // pool is 5, the next step adds all 10, and the asynchronous step is skipped.
        if (availableRandomFriends.Count < maxItemCount && availableRandomFriends.Count < Friends.GetFriends().Count) {
            foreach (var item in Friends.GetFriends()) {
                if (item.online == false &&   item.friendInfoResponse != null && item.friendInfoResponse.livesAmount < RubySetup.MaxLives) {
                    availableRandomFriends[item.uid] = item;
                }
            }
        }

        if (availableRandomFriends.Count < maxItemCount && availableRandomFriends.Count < Friends.GetFriends().Count) {
            foreach (var item in Friends.GetFriends()) {
                availableRandomFriends[item.uid] = item;
            }
        }

        if (availableRandomFriends.Count < maxItemCount && availableRandomFriends.Count < Friends.GetFriends().Count) {
            foreach (var friend in Friends.GetFriends()) {
                FriendInfo friendInfo = friend;
                if (friendInfo.friendInfoResponse == null && availableRandomFriends.Count < maxItemCount) {
                    // Friends without loaded data are requested asynchronously; they join the pool
                    // only when the response arrives, after totalFriendsFound has been computed
                    // from the current count.
                    friendInfo.GetAdditionalData((response, info) => {
                        availableRandomFriends[friendInfo.uid] = friendInfo;
                    }, false);

                }
            }
        }

        if ( availableRandomFriends.Count == 0){
            Debug.LogException(new Exception("No friends found!"));
        }
        // Caps the buttons at maxItemCount; an empty pool closes the popup.
        totalFriendsFound = Math.Min(maxItemCount, availableRandomFriends.Count);
        if ( totalFriendsFound == 0){
            Close();
        }
    }

    void AddFriendButtons() {
        // Creates one button per slot from 0 to totalFriendsFound - 1.
        friendButtonsList = new List<FriendButton>();
        for (int i = 0; i < totalFriendsFound; i++) {
            AddFriendButton(i);
        }

    }

    void CheckboxCallback(FriendInfo friendInfo, bool isChecked)
    {
        
        if (isChecked)
        {
            // The Contains check keeps each friend in the list once; unchecking removes it, doing
            // nothing if absent.
            if (!checkedFriends.Contains(friendInfo))
            {
                checkedFriends.Add(friendInfo);
            }
            else
            {
            }
        }
        else
        {
                checkedFriends.Remove(friendInfo);
        }
    }

    void AddFriendButton(int slot) {
        
        if (extistingFriendButtonPrefab == null){
            Debug.LogError("Friend prefab is null!");
            return;
        }
        FriendInfo randomFriend = GetRandomFriend();

        // A null pick creates no button, so that slot stays empty.
        if ( randomFriend != null){
            GameObject buttonVisual = NGUITools.AddChild(existingFriendsPanel, extistingFriendButtonPrefab.gameObject);
            FriendButton button = buttonVisual.GetComponent<FriendButton>();
            SetPosition(button, slot);

            // The callback is registered before the friend is set, and the friend is marked
            // checked before CheckboxCheck receives the list.
            button.CheckboxCallback(CheckboxCallback);
            button.SetFriendInfo(randomFriend);

            CheckboxCallback(button.friendInfo, true);
            button.CheckboxCheck(checkedFriends);
            
            friendButtonsList.Add(button);
        } else {
            Debug.LogError("Trying to add null friend to position: " + slot);
        }
    }

    private void SetPosition(FriendButton friend, int slot)
    {
        // Lays buttons out in rows of maxItemCount / 2, using 3 per row if that is 0. With 6
        // items, slot 4 gives column 1 and row 1: position (paddingX + spacing, paddingY -
        // spacingY).
        int rowSize = maxItemCount / 2;

        // Guards against modulo and division by zero when maxItemCount is 0 or 1.
        if (rowSize == 0){
            rowSize = 3;
        }

        friend.transform.localPosition = new Vector3(paddingX + slot % rowSize * spacing, paddingY - slot / rowSize *  spacingY, -1);
        friend.slotNumber = slot;
    }

    public void SetFriends()
    {

    }
}
