/*
 * Shows a received gift and lets the player send a gift back. SetGift counts the other pending
 * gifts of the same type and collects their senders. It then resolves the main sender, or builds a
 * placeholder one, and fills the description. SetFriendInfo shows the photo and names and picks
 * the header text from that count. When gifts can be sent, it also swaps the close button for a
 * gift-back button that sends to the sender alone or to every collected sender.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ReceivedGiftPopup : IngamePopup {

	public UISprite Loading;
	public UITexture PhotoTexture;
	public UILabel FriendNameLabel;
	public UILabel FriendSurenameLabel;
	public UILabel FriendFullNameLabel;
	public UILabel PopupName;
	public UILabel PopupDescr;
	public UIButton GiftBackButton;
	
	private FriendInfo friendInfo;
	
	private int giftsFromOtherFriends;
	/// <summary>
	/// This holds the other senders found by SetGift, and the main sender is added to it only when
	/// gifting back.
	/// </summary>
	private List<FriendInfo> friendInfos = new List<FriendInfo>();
	
	public static void ShowPopup(GiftResponse giftResponse, List<GiftResponse> currentGifts, Action onclose = null){
		IngamePopup popup = PrefabLibrary.GetPopup(typeof(ReceivedGiftPopup));
		
		ReceivedGiftPopup popupWindow = NGUITools.AddChild( GuiBase.GetPopupParent(), popup.gameObject ).GetComponent<ReceivedGiftPopup>();
		popupWindow.SetGift(giftResponse, currentGifts);
		popupWindow.onClose = onclose;
		popupWindow.StartAnimation();
		
	}
	
	public void SetFriendInfo(FriendInfo newFriendInfo){
		
		friendInfo = newFriendInfo;
		
		// The photo load is given the loading sprite and texture objects and a 100 by 100 size.
		friendInfo.GetPhoto(Loading.gameObject, PhotoTexture.gameObject, MonsterKind.None, 100, 100);
		
		// The three name labels are optional and each one is filled only if the prefab assigns it.
		if(FriendNameLabel != null)
		{
			FriendNameLabel.text = friendInfo.GetName();		
		}

		if(FriendSurenameLabel != null)
		{
			FriendSurenameLabel.text = friendInfo.GetLastName();		
		}

		if(FriendFullNameLabel != null)
		{
			FriendFullNameLabel.text = friendInfo.GetFullName();		
		}
		
		// This reads the count that SetGift sets, so SetGift must compute it before calling this
		// method.
		if(giftsFromOtherFriends > 0){
			
			PopupName.text = string.Format( Localization.Get("ReceivedGiftFromAdditional"), friendInfo.GetFullName(), giftsFromOtherFriends);

		} else {
			
			PopupName.text = string.Format( Localization.Get("ReceivedGiftFrom"), friendInfo.GetFullName());
			
		}
		
		// When gifts can be sent, the close button is hidden, so gifting back becomes the way to
		// leave.
		if(Auth.CanGiftsBeSentNow()){
			
			NGUITools.SetActive(this.CloseButton.gameObject, false);
			NGUITools.SetActive(GiftBackButton.gameObject, true);
			
			UIEventListener.Get(GiftBackButton.gameObject).onClick = delegate (GameObject go) {
				this.SlowHide(false);
				// A gift back goes to the sender alone when there are no other gifts or no
				// resolved other senders, and otherwise to the whole collected list.
				if(giftsFromOtherFriends == 0 || friendInfos == null || friendInfos.Count == 0)
				{
					List<FriendInfo> recipients = new List<FriendInfo>();
					recipients.Add(friendInfo);

					// Close is passed to SendGifts to run after sending.
					SendMassGiftPopup.SendGifts(recipients, Close);
				} else {
					// The main sender is added only if absent, so clicking again does not add them
					// twice.
					if(!friendInfos.Contains(friendInfo))
					{
						friendInfos.Add(friendInfo);
					}
					SendMassGiftPopup.SendGifts(friendInfos, Close);
				}
			};
			
		} else {
			
			NGUITools.SetActive(this.CloseButton.gameObject, true);
			NGUITools.SetActive(GiftBackButton.gameObject, false);
			
		}
		
	}
	
	/// <summary>
	/// A null giftResponse counts no other gifts and shows an unknown sender.
	/// </summary>
	public void SetGift(GiftResponse giftResponse, List<GiftResponse> currentGifts){
		
		string senderUid = string.Empty;
		
		if(giftResponse != null && giftResponse.uid != null){
			senderUid = giftResponse.uid;
		}
		
		// The count is reset before counting, and a gift counts only when it has the same type and
		// a different id.
		giftsFromOtherFriends = 0;
		
		foreach(GiftResponse gift in currentGifts){
			
			if(giftResponse != null && gift.id != giftResponse.id && gift.type == giftResponse.type){
				
				giftsFromOtherFriends++;
				
				// Senders that Friends cannot resolve are still counted but are left out of the
				// gift-back list.
				FriendInfo otherSender = Friends.GetFriendInfo(gift.uid);
				
				if(otherSender != null){
					friendInfos.Add(otherSender);
				}else{
					Debug.LogError("FriendInfo is null, while adding predefined friends in mass send list!");
				}
			}
		}
		
		if(Friends.FriendExists(senderUid)){
			
			FriendInfo sender = Friends.GetFriendInfo(senderUid);			
			SetFriendInfo(sender);
			
		} else {
			
			// An unknown sender gets a placeholder with an empty first name and "Secret" followed
			// by the uid.
			SetFriendInfo( new FriendInfo(){ name = string.Empty, lastName = "Secret " + senderUid, uid = senderUid });
			
			Debug.Log("Got gift from unknown friend: "+senderUid);
			Debug.Log("Total friends: "+ Friends.GetFriendsCount());
		}


		if(giftResponse == null){
			// With no gift response the count is 0, so this shows "1 [life]".
			PopupDescr.text = string.Format( Localization.Get("ReceivedGiftDescr"), (giftsFromOtherFriends+1) + " [life]");
			return;
		}
		
		string descrText = string.Empty;
		
		int lifeCount = Wealth.Get(WealthType.LIVES);
		
		// The text counts the extra gifts plus this one, so two other gifts give "3 [life]". At
		// the lives cap, the max-lives message is shown instead.
		if(lifeCount < RubySetup.MaxLives){			
			descrText = string.Format( Localization.Get("ReceivedGiftDescr"), (giftsFromOtherFriends+1) + " [life]");
		} else {			
			descrText = Localization.Get("ReceivedGiftsMaxDescr");		
		}
		
		PopupDescr.text = descrText;
	}
	
}
