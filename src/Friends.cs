using System;
using System.Collections;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The player's friends from the social sign-in, and the gifts between them. The list comes from
/// the social network; the gifts, the friends' details and who of them plays go through the game
/// server. Sending lives starts the server's gift timer; asking for lives does not.
/// </summary>
public static class Friends
{
	/// <summary>
	/// Gifts and life requests received and not yet shown.
	/// </summary>
	public static List<GiftResponse> currentGifts = new List<GiftResponse>();

	/// <summary>
	/// Seconds between two asks of the server for new gifts.
	/// </summary>
	public static float pollInterval = 10f;

	private static List<FriendInfo> friends = new List<FriendInfo>();
	private static List<FriendInfo> testFriends;
	private static FriendInfo myInfo;
	private static int session;
	private static bool showingGifts;

	/// <summary>
	/// With GlobalSetup.fakeFriends, the test friends (the same ones each time).
	/// </summary>
	public static List<FriendInfo> GetFriends()
	{
		if (GlobalSetup.fakeFriends)
		{
			return testFriends ?? (testFriends = FriendsTest.GetRandomFriendInfos());
		}
		return friends;
	}

	public static int GetFriendsCount()
	{
		return GetFriends().Count;
	}

	public static FriendInfo GetMyInfo()
	{
		if (myInfo == null)
		{
			myInfo = new FriendInfo { uid = GlobalSetup.deviceID, name = string.Empty };
		}
		return myInfo;
	}

	public static FriendInfo GetFriendInfo(string uid)
	{
		return GetFriends().Find(f => f.uid == uid);
	}

	public static bool FriendExists(string uid)
	{
		return GetFriendInfo(uid) != null;
	}

	/// <summary>
	/// Signed in to a network that has friends (Google Play games has leaderboards only), or the
	/// test friends.
	/// </summary>
	public static bool IsFriendsSupported()
	{
		return GlobalSetup.fakeFriends || SocialNetwork.IsSignedIn && SocialNetwork.network != PartnerKind.GooglePlus.ToString();
	}

	/// <summary>
	/// Takes the signed-in network's friends and own profile, tells the login buttons and counters,
	/// and starts talking to the game server about them.
	/// </summary>
	public static void OnSignedIn()
	{
		session++;
		friends = new List<FriendInfo>();
		currentGifts = new List<GiftResponse>();
		showingGifts = false;
		foreach (SocialNetwork.User user in SocialNetwork.friends)
		{
			friends.Add(new FriendInfo { uid = user.uid, name = user.name, lastName = user.lastName, photo = user.photo });
		}
		SocialNetwork.User me = SocialNetwork.me;
		myInfo = new FriendInfo { uid = me.uid, name = me.name, lastName = me.lastName, photo = me.photo };
		if (IntegrationCallbacks.SyncAllLoginButtons != null)
		{
			IntegrationCallbacks.SyncAllLoginButtons();
		}
		if (IntegrationCallbacks.OnFriendsReceived != null)
		{
			IntegrationCallbacks.OnFriendsReceived();
		}
		GuiBase.UpdateResourceListeners(ResourceType.Gift, "Friends.OnSignedIn");
		Integration.StartCoroutine(Poll(session));
	}

	/// <summary>
	/// Once the game server has signed the device in: sends the friend list (the reply says who of
	/// them plays and is online), then asks for new gifts every pollInterval seconds.
	/// </summary>
	private static IEnumerator Poll(int mySession)
	{
		while (!Auth.IsAuthorized())
		{
			if (mySession != session)
			{
				yield break;
			}
			yield return null;
		}
		var list = new List<SyncFriend>();
		foreach (FriendInfo f in friends)
		{
			list.Add(new SyncFriend(f.uid, f.name, f.photo, f.lastName, null));
		}
		Server.SendPostRequest(SyncFriendsRequest.CreateSyncFriendsRequest(list), OnFriendsSynced);
		while (mySession == session && SocialNetwork.IsSignedIn)
		{
			CheckGifts();
			yield return new WaitForSeconds(pollInterval);
		}
	}

	private static void OnFriendsSynced(JsonObject reply)
	{
		GetFriendsResponse response = GetFriendsResponse.DeserializeJson(reply);
		if (response == null || response.friends == null)
		{
			return;
		}
		foreach (FriendInfo registered in response.friends)
		{
			FriendInfo friend = registered == null ? null : GetFriendInfo(registered.uid);
			if (friend != null)
			{
				friend.online = registered.online;
			}
		}
		if (IntegrationCallbacks.OnFriendsReceived != null)
		{
			IntegrationCallbacks.OnFriendsReceived();
		}
	}

	/// <summary>
	/// Sends the own profile to the server; its reply holds the gifts waiting for the player.
	/// </summary>
	public static void CheckGifts()
	{
		FriendInfo me = GetMyInfo();
		var request = Server.WrapRequest(new SyncMyInfoRequest(me.GetFullName(), me.photo, string.Empty, 0, LanguageConfig.CurrentLanguage.ToString()));
		Server.SendPostRequest(request, OnPoll);
	}

	/// <summary>
	/// A poll reply: new gifts are queued; the waiting ones are shown (those that came during a
	/// level after it); "sl" is when lives may be sent again.
	/// </summary>
	private static void OnPoll(JsonObject reply)
	{
		P poll = P.DeserializeJson(reply);
		if (poll == null)
		{
			return;
		}
		if (Auth.loginData != null && Auth.loginData.CanGiftsBeSentInGeneral)
		{
			Auth.loginData.giftAfter = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + poll.sl * 1000L;
		}
		if (poll.gifts != null && poll.gifts.Count > 0)
		{
			foreach (GiftResponse gift in poll.gifts)
			{
				if (gift != null)
				{
					currentGifts.Add(gift);
				}
			}
		}
		if (currentGifts.Count > 0)
		{
			Integration.ShowGiftsAndBonusesPopup();
		}
	}

	/// <summary>
	/// Shows the waiting gifts one after another (a popup covers the other gifts of its type); not
	/// during a level.
	/// </summary>
	public static void ShowGifts()
	{
		if (showingGifts || The.gameLogic != null || currentGifts.Count == 0)
		{
			return;
		}
		showingGifts = true;
		GuiBase.shownGiftPopupsList = new List<GiftType>();
		ShowNextGift();
	}

	private static void ShowNextGift()
	{
		if (currentGifts.Count == 0)
		{
			showingGifts = false;
			return;
		}
		GiftResponse gift = currentGifts[0];
		GuiBase.GiftResponsePopups(gift, currentGifts, ShowNextGift);
		currentGifts.Remove(gift);
	}

	/// <summary>
	/// A marker for each friend, with their photo or face, beside the furthest level they reached
	/// (the campaign's first level while the server knows none); friends at one level stand in a
	/// row.
	/// </summary>
	public static void ShowOnMap(CampaignMapUnity map, FriendButtonUnity markerPrefab)
	{
		var perLevel = new Dictionary<LevelButtonNewUnity, int>();
		foreach (FriendInfo friend in friends)
		{
			friend.GetAdditionalData((response, info) =>
			{
				if (map == null)
				{
					return;
				}
				Campaign campaign = Campaign.FirstCampaign;
				int level = 0;
				if (response != null && response.campaigns != null)
				{
					foreach (var pair in response.campaigns.levels)
					{
						if (pair.Value != null && pair.Key >= campaign)
						{
							campaign = pair.Key;
							level = pair.Value.lastLevel;
						}
					}
				}
				List<LevelButtonNewUnity> buttons = map.GetLevelButtonList().FindAll(b => b != null && b.campaign == campaign);
				if (buttons.Count == 0)
				{
					return;
				}
				buttons.Sort((x, y) => x.levelIndex - y.levelIndex);
				LevelButtonNewUnity button = buttons.Find(b => b.levelIndex == level) ?? buttons[0];
				int slot;
				perLevel.TryGetValue(button, out slot);
				perLevel[button] = slot + 1;
				GameObject marker = (GameObject)Object.Instantiate(markerPrefab.gameObject);
				marker.name = "friend-" + info.uid;
				marker.transform.parent = map.transform;
				marker.transform.position = button.transform.position + new Vector3(map.faceOffset * (slot + 1), 0, 0);
				marker.SetActive(true);
				FriendButtonUnity friendButton = marker.GetComponent<FriendButtonUnity>();
				friendButton.slotNumber = slot;
				friendButton.SetFriendInfo(info);
			});
		}
	}

	public static void InviteFriends()
	{
		SocialNetwork.Invite(Localization.Get("InviteFriendsMessage"));
	}

	/// <summary>
	/// Sends a life (LIFE) or a request for lives (GIFT) to each friend; each new gift gets its own
	/// id, an accepted request answers with the request's id.
	/// </summary>
	public static void GiveGiftRequest(List<FriendInfo> friends, GiftType type, string idOrData = "")
	{
		if (friends == null || friends.Count == 0)
		{
			return;
		}
		string id = string.IsNullOrEmpty(idOrData) ? Guid.NewGuid().ToString("N") : idOrData;
		Debug.Log("Friends: " + type + " to " + friends.Count + " friends, id " + id);
		Server.SendPostRequest(GiftRequest.GetGiftRequest(friends, type, id), OnPoll);
		if (type == GiftType.LIFE && Auth.loginData != null && Auth.loginData.CanGiftsBeSentInGeneral)
		{
			// Until the server's reply says otherwise, no more lives can be sent.
			Auth.loginData.giftAfter = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + 60000L;
		}
	}

	/// <summary>
	/// Answers a request for lives with a life, whatever the gift timer says.
	/// </summary>
	public static void AcceptGiftRequest(List<FriendInfo> friends, string giftId)
	{
		GiveGiftRequest(friends, GiftType.LIFE, giftId);
		currentGifts.RemoveAll(g => g.id == giftId && g.type == GiftType.GIFT);
	}

	/// <summary>
	/// A declined request is dropped; its sender is not told.
	/// </summary>
	public static void RejectGiftRequest(List<FriendInfo> friends, string giftId)
	{
		Debug.Log("Friends: request " + giftId + " declined");
		currentGifts.RemoveAll(g => g.id == giftId && g.type == GiftType.GIFT);
	}

	/// <summary>
	/// The friend's lives, rating and level scores from the server; null offline or for a player
	/// the server does not know.
	/// </summary>
	public static void GetFriendInfoResponse(FriendInfo friend, Action<FriendInfoResponse> callback)
	{
		string source = The.paymentService != null ? The.paymentService.GetPartnerName() : string.Empty;
		Server.SendPostRequest(GetFriendInfoRequest.GetGetFriendInfoRequest(friend.uid, source), reply => callback(FriendInfoResponse.DeserializeJson(reply)), error => callback(null));
	}

	public static void SetPlayerInfo(PrefsString name)
	{
		GetMyInfo().name = name;
		if (Auth.IsAuthorized())
		{
			CheckGifts();
		}
	}
}
