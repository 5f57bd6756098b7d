/*
 * Shows a friend's request for a gift and lets the player accept or decline it. SetGift stores the
 * request, collects the other pending requests of the same type and sets the sender and
 * description. AcceptRequest and DeclineRequest then answer every collected request one call at a
 * time, followed by this request, and close the popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class RequestGiftPopup : IngamePopup {

	public UITexture PhotoTexture;
	public UISprite Loading;
	public UILabel FriendNameLabel;
	public UILabel PopupDescription;

	FriendInfo friendInfo;
	/// <summary>
	/// This stores the request this popup was opened for. AcceptRequest and DeclineRequest use its
	/// id for the final call.
	/// </summary>
	GiftResponse giftResponse;

	int giftsFromOtherFriends;
	/// <summary>
	/// These are the other same-type requests found by SetGift, answered one by one in the mass
	/// branches.
	/// </summary>
	List<GiftResponse> friendGifts = new List<GiftResponse>();

	public static void ShowPopup(GiftResponse giftResponse, List<GiftResponse> currentGifts, System.Action onclose = null){
		
		IngamePopup popup = PrefabLibrary.GetPopup(typeof(RequestGiftPopup));
		
		if(popup == null){
			Debug.LogWarning("RequestGiftPopup not found!");
			return;
		}
		
		RequestGiftPopup popupWindow = NGUITools.AddChild( GuiBase.GetPopupParent(), popup.gameObject ).GetComponent<RequestGiftPopup>();
		// SetGift runs before onClose is set, so it fills the labels from the request before the
		// animation starts.
		popupWindow.SetGift(giftResponse, currentGifts);
		popupWindow.onClose = onclose;
		popupWindow.StartAnimation();
	}

	void SetFriendInfo(FriendInfo newFriendInfo){
		
		friendInfo = newFriendInfo;
		
		friendInfo.GetPhoto(Loading.gameObject, PhotoTexture.gameObject, MonsterKind.None, 100, 100);
		
		FriendNameLabel.text = friendInfo.GetFullName();
		
	}

	/// <summary>
	/// The mass branch sends one call per request, the request this popup was opened for included.
	/// </summary>
	public void AcceptRequest(){
		
		Debug.Log("Sending gift!");
		
		if(giftsFromOtherFriends > 0){
			
			Debug.Log("Gifts accepting to:" + giftsFromOtherFriends);
			
			foreach(GiftResponse gift in friendGifts){
				
				// Each request is answered for its own sender, with a one-item list and its own
				// gift id.
				FriendInfo otherSender = Friends.GetFriendInfo(gift.uid);
				
				if(otherSender != null){
					
					List<FriendInfo> requesters = new List<FriendInfo>();
					requesters.Add(otherSender);

					Friends.AcceptGiftRequest(requesters, gift.id);
					
				}else{
					// A request whose sender cannot be resolved is skipped and gets no answer.
					Debug.LogError("FriendInfo is null, while mass accepting!");
				}
			}

			Friends.AcceptGiftRequest(new List<FriendInfo> { friendInfo }, giftResponse.id);
			
		} else {

		    List<FriendInfo> requesters = new List<FriendInfo>();
			requesters.Add(friendInfo);

			Friends.AcceptGiftRequest(requesters, giftResponse.id);
		}

		Close();
	}

	/// <summary>
	/// Mirrors AcceptRequest: the mass branch rejects the other requests and this one.
	/// </summary>
	public void DeclineRequest(){
		
		Debug.Log("Not sending gift!");
		
		if(giftsFromOtherFriends > 0){
			
			Debug.Log("Gifts declining to:" + giftsFromOtherFriends);
			
			foreach(GiftResponse gift in friendGifts){
				
				// Senders are looked up again here, as in AcceptRequest, and unresolved ones are
				// skipped.
				FriendInfo otherSender = Friends.GetFriendInfo(gift.uid);
				
				if(otherSender != null){
					
					List<FriendInfo> requesters = new List<FriendInfo>();
					requesters.Add(otherSender);
					
					Friends.RejectGiftRequest(requesters, gift.id);
					
				}else{
					Debug.LogError("FriendInfo is null, while mass declining!");
				}
			}

			Friends.RejectGiftRequest(new List<FriendInfo> { friendInfo }, giftResponse.id);
			
		} else {

		    List<FriendInfo> requesters = new List<FriendInfo>();
			requesters.Add(friendInfo);

			Friends.RejectGiftRequest(requesters, giftResponse.id);
		}
		
		Close();
	}

	void SetGift(GiftResponse newGiftResponse, List<GiftResponse> currentGifts){
		
		giftResponse = newGiftResponse;
		
		string senderUid = string.Empty;
		
		if(giftResponse != null && giftResponse.uid != null){
			senderUid = giftResponse.uid;
		}
		
		giftsFromOtherFriends = 0;
		
		foreach(GiftResponse gift in currentGifts){
			
			// A request counts as another one when its id differs and its type matches; the
			// request itself is never counted.
			if(gift.id != giftResponse.id && gift.type == giftResponse.type){
				
				giftsFromOtherFriends++;

				friendGifts.Add(gift);
			}
		}

		Debug.Log("Total same type gifts found:"+giftsFromOtherFriends);
		
		if(Friends.FriendExists(senderUid)){
			
			FriendInfo sender = Friends.GetFriendInfo(senderUid);			
			SetFriendInfo(sender);
			
		} else {
			
			// An unknown sender gets a placeholder named "Secret" so the name label still has
			// text.
			SetFriendInfo( new FriendInfo(){ name = string.Empty, lastName = "Secret", uid = senderUid });
			
			Debug.Log("Got gift request from unknown friend: "+senderUid);
			Debug.Log("Total friends: "+ Friends.GetFriendsCount());
		}

		// The mass text uses the sender's full name, so SetFriendInfo must run first. It shows the
		// name and the number of other requests.
		if(giftsFromOtherFriends > 0){
			
			PopupDescription.text = string.Format( Localization.Get("SendLifeMassRequestDescr"), friendInfo.GetFullName(), giftsFromOtherFriends);

		} else {

			PopupDescription.text = Localization.Get("SendLifeRequestDescr");

		}

	}
}
