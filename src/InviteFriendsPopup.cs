/*
 * Lists friends as check boxes in a three-column grid and hands the checked ones to a callback.
 * ShowPopup builds one FriendButton per friend, and all of them start checked. Each box reports
 * changes to CheckboxCallback, which keeps checkedFriends in step. The send button passes that
 * list to inviteAction and then closes the popup.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class InviteFriendsPopup : IngamePopup
{
	public FriendButton extistingFriendButtonPrefab;
	public GameObject existingFriendsPanel;
	public UIButton sendGiftsButton;
	public UIScrollView scrollView;

	public Action<List<FriendInfo>> inviteAction;
    List<FriendInfo> friendList = new List<FriendInfo>();
    List<FriendInfo> checkedFriends = new List<FriendInfo>();
	List<FriendButton> friendButtonsList = new List<FriendButton>();

	/// <summary>
	/// These are the grid steps in X and Y and the position of slot 0, all used by SetPosition.
	/// </summary>
	int spacing = 144;
	int spacingY = 190;
	int paddingX = -144;
	int paddingY = 90;

	public static void ShowPopup(List<FriendInfo> friendsToInvite, Action<List<FriendInfo>> action)
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof (InviteFriendsPopup));
		InviteFriendsPopup popup = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<InviteFriendsPopup>();
		popup.SetFriends(friendsToInvite);
		popup.inviteAction = action;
        popup.StartAnimation();
	}

	protected override void ManualStart()
	{
		UIEventListener.Get(sendGiftsButton.gameObject).onClick = delegate { SendInvitation(); };
	}

    void SendInvitation()
    {
        if (inviteAction != null)
        {
            // The callback receives the live checkedFriends list itself, not a copy.
            inviteAction(checkedFriends);
        }
        Close();
    }

	internal void SetFriends(List<FriendInfo> newfriendList)
	{
		friendList = newfriendList;
		friendButtonsList = new List<FriendButton>();
		int i = 0;
		foreach (FriendInfo friendInfo in friendList)
		{
			AddFriendButton(i, friendInfo);
			i++;
		}
	}

	private void CheckboxCallback(FriendInfo friendInfo, bool isChecked)
	{
		if (isChecked)
		{
			// The guard ensures a friend is never listed twice.
			if (!checkedFriends.Contains(friendInfo)) 
			{
				checkedFriends.Add(friendInfo);
			}
		} else
		{
			checkedFriends.Remove(friendInfo);
		}

	}

	private void AddFriendButton(int slot, FriendInfo friendInfo)
	{
		FriendButton button = NGUITools.AddChild(existingFriendsPanel, extistingFriendButtonPrefab.gameObject).GetComponent<FriendButton>();
		SetPosition(button, slot);
		button.CheckboxCallback(CheckboxCallback);
		button.SetFriendInfo(friendInfo, MonsterKind.None, 100, 100);

		// Marks the friend as checked in the list first; CheckboxCheck then brings the box in line
		// with the list.
		CheckboxCallback(button.friendInfo, true);
		button.CheckboxCheck(checkedFriends);

		// Lets drags that start on a button scroll the list.
		UIDragScrollView dragScroll = button.gameObject.AddComponent<UIDragScrollView>();
		dragScroll.scrollView = this.scrollView;

		friendButtonsList.Add(button);
	}

	private void SetPosition(FriendButton friend, int slot)
	{
		// For example, slot 4 gives column 1, row 1, which places the button at (0, -100).
		friend.transform.localPosition = new Vector3(paddingX + (slot % 3) * spacing, paddingY - (slot / 3) * spacingY, -1);
		friend.slotNumber = slot;
	}
}
