/*
 * Shows one friend as an NGUI list entry. SetFriendInfo stores the friend, requests the photo,
 * fills the name label and online marker, and then asks the friend for additional data; the
 * response callback updates the online marker and the gift icon or button. Start reapplies any
 * cached response, hooks the gift button click, and hooks the checkbox change when a UIToggle is
 * attached. After the gift popup's callback runs, the data is requested again with true as the
 * second argument. Checkbox changes go to a callback registered through CheckboxCallback, and
 * CheckboxCheck sets the toggle from an outside list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[ExecuteInEditMode]
public class FriendButton : MonoBehaviour {
	internal FriendInfo friendInfo;
	internal int slotNumber;
	public GameObject SendGiftIcon;
	public GameObject onlineObject;
	public UILabel FriendFullNameLabel;
	public GameObject LoadingObject;
	public UITexture PhotoTexture;
	public UIButton SendGiftButton;
	
	/// <summary>
	/// Registered through CheckboxCallback; while it is unset, OnCheck only logs a message.
	/// </summary>
	private Action<FriendInfo, bool> checkboxCallback;
	
	void Start () {
		UpdateData();
	
		UIEventListener.Get(gameObject).onHover = onHover;
		if(SendGiftButton != null) {
			UIEventListener.Get(SendGiftButton.gameObject).onHover = onHover;
		}
		
		if(SendGiftButton != null) {
			EventDelegate.Set(SendGiftButton.onClick, SendGift);
		}
		
		// There is no checkbox to hook without a UIToggle, so Start stops here; the hover and
		// gift-click hooks above are already set.
		if(gameObject.GetComponent<UIToggle>() == null) {
			return;
		}
 		
		EventDelegate.Set(gameObject.GetComponent<UIToggle>().onChange, OnCheck);
	}
	
	private void SendGift() {
		SendGiftPopup.ShowPopup(friendInfo, () => {
			friendInfo.GetAdditionalData(UpdateAdditionalData, true);
		});
	}

	public void OnCheck () {
		// UIToggle.current is the toggle raising this event, so this reads its new checked state.
		bool isActive = UIToggle.current.value;
		if(checkboxCallback != null) {
			checkboxCallback(friendInfo, isActive);
		} else {
			Debug.Log("Callback = null");
		}
 	}

	void OnTooltip (bool show) {
		// A tooltip is used only when there is no name label, so the name is shown one way or the
		// other; passing null hides the tooltip.
		if (FriendFullNameLabel == null) {
			if(show && friendInfo != null) {
				UITooltip.ShowText(friendInfo.GetFullName());
			} else {
				UITooltip.ShowText(null);
			}
		}
	}
 
	void onHover (GameObject go, bool state) {
	}
 
	internal void SetFriendInfo(FriendInfo newFriendInfo, MonsterKind fallbackFace = MonsterKind.Rubychomp, int photoW = 100, int photoH = 100) {
		// A second call with a friend of a different name logs an error but still replaces the
		// friend and refreshes every element below.
		if(friendInfo == null) {
			friendInfo = newFriendInfo;
		} else {
			if(friendInfo.name != newFriendInfo.name) {
				Debug.LogError("Replacing friend info " + friendInfo.GetFullName() + "->"+newFriendInfo.GetFullName());
			}
			friendInfo = newFriendInfo;
		}
		
		friendInfo.GetPhoto(LoadingObject, PhotoTexture.gameObject, fallbackFace, photoW, photoH);
		if(onlineObject != null) {
			NGUITools.SetActive(onlineObject, friendInfo.online);
		}
		
		if(FriendFullNameLabel != null) {
			FriendFullNameLabel.text = friendInfo.GetFullName();
		}
		
		// The icon starts hidden; SetLives shows it once the additional data response arrives.
		if(SendGiftIcon != null) {
			NGUITools.SetActive(SendGiftIcon, false);
		}
		
		friendInfo.GetAdditionalData(UpdateAdditionalData);
	}
	
	
	internal void CheckboxCheck(List<FriendInfo> checkedFriends) {
		if(GetComponent<UIToggle>() != null) {
			// The toggle is checked only when this button's friend matches an entry in the list.
			GetComponent<UIToggle>().value = checkedFriends.Contains(friendInfo);
		}
	}
	
	private void UpdateAdditionalData(FriendInfoResponse friendInfoResponse, FriendInfo thisFriendInfo) {
		// A null response, such as the one UpdateData passes when no friend is set, leaves the
		// display unchanged.
		if(friendInfoResponse != null) {
			
			if(onlineObject != null) {
				NGUITools.SetActive(onlineObject, friendInfoResponse.online);
			}
			
			SetRating(friendInfoResponse);
			SetLives(friendInfoResponse);
		}
	}

	private void SetLives(FriendInfoResponse friendInfoResponse)
	{
		if(SendGiftIcon != null) {
			// The icon appears only when the friend is below the maximum lives and gifts can be
			// sent now.
			if(friendInfoResponse.livesAmount < RubySetup.MaxLives && Auth.CanGiftsBeSentNow()) {
				NGUITools.SetActive(SendGiftIcon.gameObject, true);
			} else {
				NGUITools.SetActive(SendGiftIcon.gameObject, false);
			}
		}

		if(SendGiftButton != null) {
			// If the gift button is this object itself, it is disabled instead of hidden so the
			// whole entry stays visible; a separate button object is shown or hidden. Both paths
			// exclude the current player's own entry.
			if(SendGiftButton.gameObject == this.gameObject) {
				if(Friends.GetMyInfo() != friendInfo && friendInfoResponse.livesAmount < RubySetup.MaxLives && Auth.CanGiftsBeSentNow()) {
					SendGiftButton.isEnabled = true;
				} else {
					SendGiftButton.isEnabled = false;
				}
			} else {
				if(Friends.GetMyInfo() != friendInfo && friendInfoResponse.livesAmount < RubySetup.MaxLives && Auth.CanGiftsBeSentNow()) {
					NGUITools.SetActive(SendGiftButton.gameObject, true);
				} else {
					NGUITools.SetActive(SendGiftButton.gameObject, false);
				}
			}
		}
	}

	private void SetRating(FriendInfoResponse friendInfoResponse) {
		Debug.Log("Setting rating!" +
			":" + friendInfoResponse.rating);
	}
	

	/// <summary>
	/// This reapplies the cached response. It needs friendInfo to be set, or it throws.
	/// </summary>
	internal void Reset() {
		UpdateAdditionalData(friendInfo.friendInfoResponse, friendInfo);
	}

	/// <summary>
	/// Start calls this before SetFriendInfo may have run; with no friend it passes null, which
	/// does nothing.
	/// </summary>
	private void UpdateData() {
		if(friendInfo != null) {
			UpdateAdditionalData(friendInfo.friendInfoResponse, friendInfo);
		} else {
			UpdateAdditionalData(null, null);
		}
	}

	public void CheckboxCallback(Action<FriendInfo, bool> checkboxCallback)
	{
		this.checkboxCallback = checkboxCallback;
	}
}
