using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Answers life requests. When other requests of the same type are pending, accept and decline
/// apply to each of them.
/// </summary>
public class RequestGiftPopup : IngamePopup {

	public UITexture PhotoTexture;
	public UISprite Loading;
	public UILabel FriendNameLabel;
	public UILabel PopupDescription;

	FriendInfo friendInfo;
	GiftResponse giftResponse;

	int giftsFromOtherFriends;
	List<GiftResponse> friendGifts = new List<GiftResponse>();

	public static void ShowPopup(GiftResponse giftResponse, List<GiftResponse> currentGifts, System.Action onclose = null){
		
		IngamePopup popup = PrefabLibrary.GetPopup(typeof(RequestGiftPopup));
		
		if(popup == null){
			Debug.LogWarning("RequestGiftPopup not found!");
			return;
		}
		
		RequestGiftPopup rpopup = NGUITools.AddChild( GuiBase.GetPopupParent(), popup.gameObject ).GetComponent<RequestGiftPopup>();
		rpopup.SetGift(giftResponse, currentGifts);
		rpopup.onClose = onclose;
		rpopup.StartAnimation();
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
			
			foreach(GiftResponse gr in friendGifts){
				
				FriendInfo frInfo = Friends.GetFriendInfo(gr.uid);
				
				if(frInfo != null){
					
					List<FriendInfo> _list = new List<FriendInfo>();
					_list.Add(frInfo);

					Friends.AcceptGiftRequest(_list, gr.id);
					
				}else{
					Debug.LogError("FriendInfo is null, while mass accepting!");
				}
			}

			Friends.AcceptGiftRequest(new List<FriendInfo> { friendInfo }, giftResponse.id);
			
		} else {

		    List<FriendInfo> _list = new List<FriendInfo>();
			_list.Add(friendInfo);

			Friends.AcceptGiftRequest(_list, giftResponse.id);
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
			
			foreach(GiftResponse gr in friendGifts){
				
				FriendInfo frInfo = Friends.GetFriendInfo(gr.uid);
				
				if(frInfo != null){
					
					List<FriendInfo> _list = new List<FriendInfo>();
					_list.Add(frInfo);
					
					Friends.RejectGiftRequest(_list, gr.id);
					
				}else{
					Debug.LogError("FriendInfo is null, while mass declining!");
				}
			}

			Friends.RejectGiftRequest(new List<FriendInfo> { friendInfo }, giftResponse.id);
			
		} else {

		    List<FriendInfo> _list = new List<FriendInfo>();
			_list.Add(friendInfo);

			Friends.RejectGiftRequest(_list, giftResponse.id);
		}
		
		Close();
	}

	/// <summary>
	/// giftResponse must be non-null whenever currentGifts has entries, because the loop reads its
	/// id.
	/// </summary>
	void SetGift(GiftResponse newGiftResponse, List<GiftResponse> currentGifts){
		
		giftResponse = newGiftResponse;
		
		string fUID = string.Empty;
		
		if(giftResponse != null && giftResponse.uid != null){
			fUID = giftResponse.uid;
		}
		
		giftsFromOtherFriends = 0;
		
		foreach(GiftResponse gr in currentGifts){
			
			if(gr.id != giftResponse.id && gr.type == giftResponse.type){
				
				giftsFromOtherFriends++;

				friendGifts.Add(gr);
			}
		}

		Debug.Log("Total same type gifts found:"+giftsFromOtherFriends);
		
		if(Friends.FriendExists(fUID)){
			
			FriendInfo fInfo = Friends.GetFriendInfo(fUID);			
			SetFriendInfo(fInfo);
			
		} else {
			
			SetFriendInfo( new FriendInfo(){ name = string.Empty, lastName = "Secret", uid = fUID });
			
			Debug.Log("Got gift request from unknown friend: "+fUID);
			Debug.Log("Total friends: "+ Friends.GetFriendsCount());
		}

		// friendInfo has been set just above, so the name is always available here.
		if(giftsFromOtherFriends > 0){
			
			PopupDescription.text = string.Format( Localization.Get("SendLifeMassRequestDescr"), friendInfo.GetFullName(), giftsFromOtherFriends);

		} else {

			PopupDescription.text = Localization.Get("SendLifeRequestDescr");

		}

	}
}
