/*
 * Shows one friend on a sprite-based map and uses mouse events instead of NGUI widgets. Start
 * raises the sorting order of the children by an amount taken from a static counter shared by all
 * instances, then reapplies any cached response. A click opens the profile popup or the gift
 * popup, depending on showProfilePopup, and both refetch the friend data when their callback runs.
 * Hover scales the life button while no ingame popup is open. The additional data response
 * controls whether the life button and, in gift mode, the collider are shown or enabled.
 */
using UnityEngine;

public class FriendButtonUnity : MonoBehaviour {
	internal FriendInfo friendInfo;
	internal int slotNumber;
	public GameObject onlineObject;
	public GameObject lifeButton;
	public SpriteRenderer Loading;
	public MeshRenderer PhotoTexture;
	
	void UpdateRenderer() {
		// Each instance adds rendererOffset*5 to all its child renderers and then increments the
		// counter. The first button gets +0, the second +5 and the third +10, so later buttons
		// draw above earlier ones.
		Renderer[] renderers = GetComponentsInChildren<Renderer>();
		foreach(Renderer renderer in renderers) {
			var offset = rendererOffset * 5;
			renderer.sortingOrder = renderer.sortingOrder + offset;
		}
		rendererOffset++;
	}
	
	static int rendererOffset = 0;
	
	private Vector3 ScaleTo = new Vector3(1.2f, 1.2f, 1.2f);
	private Vector3 OriginalScale = Vector3.one;
   
	/// <summary>
	/// Selects the popup opened on click, and whether SetLives toggles the collider.
	/// </summary>
	private bool showProfilePopup = true;
	
	// Use this for initialization
	void Start () {
		UpdateRenderer();
		UpdateData();
	}

	void OnMouseDown () {
		// Clicks are ignored while any ingame popup is open.
		if(IngamePopup.PopupsShown()) {
			return;
		}
		
		if(showProfilePopup) {
			FriendProfilePopup.ShowFriendProfilePopup(friendInfo, () => {
				friendInfo.GetAdditionalData(UpdateAdditionalData, true);
			});
		} else {
			SendGiftPopup.ShowPopup(friendInfo, () => {
				friendInfo.GetAdditionalData(UpdateAdditionalData, true);
			});
		}
	}

	public void OnMouseEnter(){
		if(IngamePopup.PopupsShown()) {
			return;
		}
		// Hovering grows the life button to 1.2 over 0.2 seconds; leaving shrinks it back to 1
		// over 0.3 seconds.
		TweenScale.Begin(lifeButton, 0.2f, ScaleTo);
	}

	public void OnMouseExit(){
		if(IngamePopup.PopupsShown()) {
			return;
		}
		TweenScale.Begin(lifeButton, 0.3f, OriginalScale);
	}
 
	internal void SetFriendInfo(FriendInfo newFriendInfo, MonsterKind fallbackFace = MonsterKind.Rubychomp, int photoW = 100, int photoH = 100) {
		if(friendInfo == null) {
			friendInfo = newFriendInfo;
		} else {
			if(friendInfo.name != newFriendInfo.name) {
				Debug.LogError("Replacing friend info " + friendInfo.GetFullName() + "->"+newFriendInfo.GetFullName());
			}
			friendInfo = newFriendInfo;
		}
		
		friendInfo.GetPhoto(Loading.gameObject, PhotoTexture.gameObject, fallbackFace, photoW, photoH);
		if(onlineObject != null) {
			NGUITools.SetActive(onlineObject, friendInfo.online);
		}
		friendInfo.GetAdditionalData(UpdateAdditionalData);
	}

	private void UpdateAdditionalData(FriendInfoResponse friendInfoResponse, FriendInfo thisFriendInfo) {
		if(friendInfoResponse != null) {
			if(onlineObject != null) {
				NGUITools.SetActive(onlineObject, friendInfoResponse.online);
			}
			
			SetLives(friendInfoResponse);
		}
	}

	private void SetLives(FriendInfoResponse friendInfoResponse)
	{
		// The life button is shown only for another player who is below the maximum lives while
		// gifts can be sent now. The collider is toggled only in gift mode; in profile mode it is
		// left alone so clicks still open the profile.
		if(Friends.GetMyInfo() != friendInfo && friendInfoResponse != null && friendInfoResponse.livesAmount < RubySetup.MaxLives && Auth.CanGiftsBeSentNow()) {
			if(lifeButton != null) {
				NGUITools.SetActive(lifeButton.gameObject, true);
			}
			if(GetComponent<Collider>() != null && !showProfilePopup) {
				GetComponent<Collider>().enabled = true;
			}
		} else {
			if(lifeButton != null) {
				NGUITools.SetActive(lifeButton.gameObject, false);
			}
			if(GetComponent<Collider>() != null && !showProfilePopup) {
				GetComponent<Collider>().enabled = false;
			}
		}		
	}

	/// <summary>
	/// This needs friendInfo to be set, or it throws.
	/// </summary>
	internal void Reset() {
		UpdateAdditionalData(friendInfo.friendInfoResponse, friendInfo);
	}

	private void UpdateData() {
		if(friendInfo != null) {
			UpdateAdditionalData(friendInfo.friendInfoResponse, friendInfo);
		} else {
			UpdateAdditionalData(null, null);
		}
	}
}
