/*
 * Builds a per-level leaderboard of the player and friends on a scroll panel. SetLevelConfig
 * starts AddPlayers, which adds the player's row at once and requests each friend's data. Every
 * callback lowers totalFriendsToPanel and adds a row when the score is positive, and each added
 * row re-sorts and re-lays out the panel. Once the count reaches zero, the rows are numbered and
 * those places are stored. Scores and places live in static caches keyed by uid, campaign and
 * level index, so they outlive a single panel.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One leaderboard row: the friend button, the score label, and an optional place label and medal
/// sprite.
/// </summary>
public class FriendScore : MonoBehaviour {
	public FriendButton friendbutton;
	public UILabel score;
	public UISprite cup;
	public UIDragScrollView dragScroll;
	public UILabel Place;

	internal void SetMe() {
		// White score text marks the player's own row.
		score.color = Color.white;
	}

	internal void SetFriendInfo(FriendInfo friendInfo) {
		friendbutton.SetFriendInfo (friendInfo, MonsterKind.None, 100, 100);
	}
		
	internal void SetScore (int playerScore) {
		score.text = playerScore.ToString ();
	}

	internal void SetPlace (int place) {
		if (Place != null) {
			Place.text = place.ToString ();
		}
		if (cup != null) {
			// Places 1 to 3 get gold, silver and bronze medals; any other place hides the medal
			// sprite.
			switch (place) {
			case 1:
				cup.spriteName = "MedalGold";
				break;
			case 2:
				cup.spriteName = "MedalSilver";
				break;
			case 3:
				cup.spriteName = "MedalBronze";
				break;
			default:
				NGUITools.SetActive(cup.gameObject, false);
				break;
			}
		}
	}
}








public class FriendsScores : MonoBehaviour {
	public FriendScore friendScorePrefab;
	public UIScrollView friendListPanel;
	public GameObject loadingFriends;
	private LevelConfig levelConfig;
	public UILabel noFriendsLabel;

	private static int friendScoresButtonCount = 0;

	public bool vertical = true;
	public int friendsDistance = 130;

	/// <summary>
	/// Rows whose friendInfoResponse has no score for the level sort before all others. The rest
	/// sort by descending score, since y - x is positive when y scored higher: 300 against 500
	/// gives 200, which places the 500 row first.
	/// </summary>
	public class FriendComparable : IComparer<FriendInfo> {
		public int Compare(FriendInfo x, FriendInfo y) {
			bool xIsNull = x.friendInfoResponse == null ||
				x.friendInfoResponse.campaigns == null ||
				x.friendInfoResponse.campaigns.levels == null ||
				!x.friendInfoResponse.campaigns.levels.ContainsKey (currentCampaign) ||
				x.friendInfoResponse.campaigns.levels [currentCampaign].levelScores == null ||
				!x.friendInfoResponse.campaigns.levels [currentCampaign].levelScores.ContainsKey (currentLevel);
			bool yIsNull = y.friendInfoResponse == null ||
				y.friendInfoResponse.campaigns == null ||
				y.friendInfoResponse.campaigns.levels == null ||
				!y.friendInfoResponse.campaigns.levels.ContainsKey (currentCampaign) ||
				y.friendInfoResponse.campaigns.levels [currentCampaign].levelScores == null ||
				!y.friendInfoResponse.campaigns.levels [currentCampaign].levelScores.ContainsKey (currentLevel);
			if (xIsNull && yIsNull)
				return 0;
			if (xIsNull)
				return -1;
			if (yIsNull)
				return 1;
			return y.friendInfoResponse.campaigns.levels [currentCampaign].levelScores [currentLevel] - x.friendInfoResponse.campaigns.levels [currentCampaign].levelScores [currentLevel];
		}
		public Campaign currentCampaign;
		public int currentLevel;
		public FriendComparable(Campaign currentCampaign, int currentLevel) {
			this.currentCampaign = currentCampaign;
			this.currentLevel = currentLevel;
		}
	}

	/// <summary>
	/// Nested caches from uid to campaign to level index; because they are static, they keep their
	/// values across panels and level changes.
	/// </summary>
	private static DictionaryFixed<string, DictionaryFixed<Campaign, DictionaryFixed<int, int>>> scores = new DictionaryFixed<string, DictionaryFixed<Campaign, DictionaryFixed<int, int>>> ();
	private static DictionaryFixed<string, DictionaryFixed<Campaign, DictionaryFixed<int, int>>> places = new DictionaryFixed<string, DictionaryFixed<Campaign, DictionaryFixed<int, int>>> ();
	private List<FriendInfo> friendsOnPanel;
	private FriendInfo myInfo;
	private int totalFriendsToPanel;
	private Dictionary<string, FriendScore> friendsAddedOnPanel = new Dictionary<string, FriendScore> ();

	public void InviteFriends () {
		Debug.Log ("Inviting friends!");
		Friends.InviteFriends ();
	}

	internal void SetLevelConfig(LevelConfig newlevelConfig) {
		levelConfig = newlevelConfig;
		AddPlayers ();
	}

	private void AddPlayers() {
		friendsOnPanel = new List<FriendInfo> ();
		friendScoresButtonCount = 0;
		if (noFriendsLabel != null) {
			NGUITools.SetActive(noFriendsLabel.gameObject, false);
		}
		// The loading indicator shows while data arrives; without one, the no-friends label is
		// shown instead.
		if (loadingFriends != null) {
			NGUITools.SetActive(loadingFriends, true);
		} else if (noFriendsLabel != null) {
			NGUITools.SetActive(noFriendsLabel.gameObject, true);
		}
		if (The.progress != null && Friends.IsFriendsSupported()) {
			myInfo = Friends.GetMyInfo();
			int myScore = ProgressLogic.GetScore (myInfo, levelConfig);
			// This is read from the cache before this run's SaveScore overwrites it, so it holds
			// the score seen on an earlier opening of a panel for this level.
			int myPreviousScore = GetScore (myInfo, levelConfig);
			Debug.Log ("My player score:" + myScore);
			Debug.Log ("My previous player score:" + myPreviousScore);
			int friendsCount = Friends.GetFriendsCount();
			// Counts down once per friend callback; reaching zero is what triggers place
			// numbering.
			totalFriendsToPanel = friendsCount;
			if (myScore > 0) {
				// My row carries my score as a friend's row carries theirs, so the sort places it.
				myInfo.CheckFriendInfoResponse ();
				// The response's campaigns are replaced by a fresh status holding only this
				// level's score, which is where the comparer and SaveScore look.
				myInfo.friendInfoResponse.campaigns = new LevelsStatus ();
				myInfo.friendInfoResponse.campaigns.levels [levelConfig.Campaign] = new CampaignInfo { levelScores = new DictionaryFixed<int, int> { { levelConfig.Index, myScore } } };
				AddFriendToList (myInfo, myScore);
			}
			Debug.Log("trying to add " + friendsCount + " friends on scores");
			if (friendsCount > 0) {
				foreach(FriendInfo friendInfo in Friends.GetFriends()) {
					// Each friend's callback goes to AddToFriendsPanel, which counts it off.
					friendInfo.GetAdditionalData (AddToFriendsPanel, true);
				}
			} else {
				// With no friends the count is already zero, so this rearrange also numbers the
				// player's own row.
				RearrangeButtons ();
			}
		}
	}

	private static void SavePlace(FriendInfo friendInfo, LevelConfig levelConfig, int place) {
		if (levelConfig == null) return;
		int levelIndex = levelConfig.Index;
		Campaign campaign = levelConfig.Campaign;
		// Each missing step along the uid, campaign and index path is created first, so the final
		// assignment always finds its key; an existing place is overwritten.
		if (!places.ContainsKey (friendInfo.uid)) places.Add (friendInfo.uid, new DictionaryFixed<Campaign, DictionaryFixed<int, int>> ());
		if (!places [friendInfo.uid].ContainsKey (campaign)) places [friendInfo.uid].Add (campaign, new DictionaryFixed<int, int> ());
		if (!places[friendInfo.uid][campaign].ContainsKey(levelIndex)) places[friendInfo.uid][campaign].Add(levelIndex, 0);
		places [friendInfo.uid] [campaign] [levelIndex] = place;
	}

	private static int GetPlace(FriendInfo friendInfo, LevelConfig levelConfig) {
		if (levelConfig == null) return 0;
		int levelIndex = levelConfig.Index;
		Campaign campaign = levelConfig.Campaign;
		// 0 means no place was stored yet, for example before the first completed load for this
		// level.
		if (!places.ContainsKey (friendInfo.uid)) return 0;
		if (!places [friendInfo.uid].ContainsKey (campaign)) return 0;
		if(!places[friendInfo.uid][campaign].ContainsKey(levelIndex)) return 0;
		return places [friendInfo.uid] [campaign] [levelIndex];
	}

	private static void SaveScore(FriendInfo friendInfo, LevelConfig levelConfig) {
		if (levelConfig == null) return;
		int levelIndex = levelConfig.Index;
		Campaign campaign = levelConfig.Campaign;
		// Only a score that the response itself holds for this level is cached; otherwise any
		// earlier cached value is left as it was.
		if (friendInfo.friendInfoResponse != null &&
			friendInfo.friendInfoResponse.campaigns != null &&
			friendInfo.friendInfoResponse.campaigns.levels != null &&
			friendInfo.friendInfoResponse.campaigns.levels.ContainsKey(campaign) && 
			friendInfo.friendInfoResponse.campaigns.levels[campaign].levelScores != null &&
			friendInfo.friendInfoResponse.campaigns.levels[campaign].levelScores.ContainsKey(levelIndex))
		{
			if (!scores.ContainsKey (friendInfo.uid)) scores.Add (friendInfo.uid, new DictionaryFixed<Campaign, DictionaryFixed<int, int>> ());
			if (!scores [friendInfo.uid].ContainsKey (campaign)) scores [friendInfo.uid].Add (campaign, new DictionaryFixed<int, int> ());
			if(!scores[friendInfo.uid][campaign].ContainsKey(levelIndex)) scores[friendInfo.uid][campaign].Add(levelIndex, 0);
			scores [friendInfo.uid] [campaign] [levelIndex] = friendInfo.friendInfoResponse.campaigns.levels [campaign].levelScores [levelIndex];
		}
	}

	private static int GetScore(FriendInfo friendInfo, LevelConfig levelConfig) {
		if (levelConfig == null) return 0;
		if (string.IsNullOrEmpty (friendInfo.uid)) {
			Debug.LogError ("FriendInfo uid is null or empty while GetScore!");
			Debug.LogError (friendInfo);
			Debug.LogError (levelConfig);
			return 0;
		}
		int levelIndex = levelConfig.Index;
		Campaign campaign = levelConfig.Campaign;
		// Any missing step on the path returns 0, which callers read as no earlier score.
		if (!scores.ContainsKey (friendInfo.uid)) return 0;
		if (!scores [friendInfo.uid].ContainsKey (campaign)) return 0;
		if(!scores[friendInfo.uid][campaign].ContainsKey(levelIndex)) return 0;
		return scores [friendInfo.uid] [campaign] [levelIndex];
	}

	private void AddToFriendsPanel(FriendInfoResponse response, FriendInfo thisFriendInfo){	
		if (string.IsNullOrEmpty (thisFriendInfo.uid)) {
			Debug.LogError ("FriendInfo uid is null or empty while AddToFriendsPanel!");
			Debug.LogError (thisFriendInfo);
			Debug.LogError (response);
			Debug.LogError (levelConfig);
			// A callback with an empty uid is still counted off, so the countdown can reach zero
			// and the final numbering runs.
			totalFriendsToPanel --;
			if (totalFriendsToPanel == 0) {
				RearrangeButtons ();
			}
			return;
		}

		int playerScore = ProgressLogic.GetScore(thisFriendInfo, levelConfig);

		totalFriendsToPanel --;
		if (playerScore > 0) {
			AddFriendToList (thisFriendInfo, playerScore);
		} else if(totalFriendsToPanel == 0) {
			RearrangeButtons ();
		}
	}

	private void AddFriendToList(FriendInfo thisFriendInfo, int playerScore) {
		if (string.IsNullOrEmpty (thisFriendInfo.uid)) {
			Debug.LogError ("FriendInfo uid is null or empty while AddFriendToList: " + playerScore);
			Debug.LogError (thisFriendInfo);
			Debug.LogError (levelConfig);
			return;
		}
		if (friendScorePrefab == null || friendListPanel == null) {
			Debug.LogWarning ("No friend score prefab found!!");
			return;
		}
		// A repeat of the same friend keeps one list entry, and the uid map reuses its existing
		// row, whose info and score are then updated.
		if (friendsOnPanel.Contains (thisFriendInfo)) {
			Debug.Log ("Sorted friend list already contains key" + thisFriendInfo.GetFullName ());
		} else {
			friendsOnPanel.Add (thisFriendInfo);
		}
		FriendScore newFriendScore;
		if (!friendsAddedOnPanel.ContainsKey (thisFriendInfo.uid)) {
			newFriendScore = NGUITools.AddChild(friendListPanel.gameObject, friendScorePrefab.gameObject).GetComponent<FriendScore>();
			friendsAddedOnPanel.Add (thisFriendInfo.uid, newFriendScore);
		} else {
			Debug.LogWarning ("Friend list on panel already contains value" + thisFriendInfo.GetFullName ());
			newFriendScore = friendsAddedOnPanel [thisFriendInfo.uid];
		}
		SaveScore (thisFriendInfo, levelConfig);
		newFriendScore.SetFriendInfo (thisFriendInfo);
		newFriendScore.dragScroll.scrollView = friendListPanel;
		newFriendScore.SetScore(playerScore);
		if (thisFriendInfo.uid == myInfo.uid) {
			newFriendScore.SetMe ();
		}
		// Re-sorts and re-lays out all rows after each addition; if the countdown is already zero,
		// this also assigns places.
		RearrangeButtons ();
		newFriendScore.dragScroll.scrollView.UpdatePosition ();
		newFriendScore.dragScroll.scrollView.ResetPosition ();
		friendScoresButtonCount++;
	}

	private void RearrangeButtons () {
		int position = 0;
		friendsOnPanel.Sort (new FriendComparable (levelConfig.Campaign, levelConfig.Index));
		foreach (FriendInfo friendInfo in friendsOnPanel) {
			FriendScore friendScore;
			if (friendsAddedOnPanel.TryGetValue (friendInfo.uid, out friendScore)) {
				if (friendScore != null) {
					if (vertical) {
						// Rows follow sorted order: vertically, each row sits friendsDistance
						// lower at a fixed x of -67, so the third row is at y -260 with the
						// default 130; horizontally, x grows by the same step.
						friendScore.transform.localPosition = new Vector3 (-67, -position * friendsDistance, 0);
					} else {
						friendScore.transform.localPosition = new Vector3 (position * friendsDistance, 0, 0);
					}
					// Only rows that have a panel object take a slot, so no gaps appear.
					position++;
				}
			}
		}
		if (noFriendsLabel != null) {
			if (friendsOnPanel.Count > 0) {
				NGUITools.SetActive (noFriendsLabel.gameObject, false);
			} else {
				NGUITools.SetActive (noFriendsLabel.gameObject, true);
			}
		} else {
			Debug.LogWarning ("noFriendsLabel found for friends scores! Using old diff-popup-selector?");
		}
		if (loadingFriends != null) {
			NGUITools.SetActive (loadingFriends, false);
		}
		// Places are 1-based in sorted order and count every listed row; the player's old and new
		// places are logged before the new one is stored.
		if (totalFriendsToPanel == 0){
			int newPlace = 0;
			foreach (FriendInfo friendInfo in friendsOnPanel) {
				newPlace ++;
				if (friendInfo.uid == myInfo.uid) {
					int oldPlace = GetPlace(friendInfo, levelConfig);
					Debug.Log ("All friends loaded! My place: " + oldPlace + " => " + newPlace);
				}
				SavePlace(friendInfo, levelConfig, newPlace);
				FriendScore friendScore;
				if (friendsAddedOnPanel.TryGetValue (friendInfo.uid, out friendScore)) {
					friendScore.SetPlace (newPlace);
				}
			}
			AnimatePlace ();
		}
	}

	private void AnimatePlace () {
		// Logs the place just stored for the player, or 0 if none was.
		Debug.Log ("My new place is: " + GetPlace(myInfo, levelConfig));
	}
}
