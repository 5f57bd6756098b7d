// What the editor would have set for the login, friends, gifts and share parts of the scenes (no game logic).
using System.Collections.Generic;
using UnityEngine;

public static class FriendsScene
{
	/// <summary>The menu's social login buttons (with the leaderboard button; the menu's LoginButtons shows and hides them) and the friends and gift counters.</summary>
	public static void ComposeMain(List<GameObject> roots)
	{
		MainMenuLogic menu = roots.Find(r => r.GetComponent<MainMenuLogic>() != null).GetComponent<MainMenuLogic>();
		GameObject panel = new GameObject("loginPanel");
		panel.transform.SetParent(menu.gameObject.transform, false);
		LoginButtons login = menu.mainMenuButton.GetComponent<LoginButtons>();
		login.loginButtonPanel = panel;
		login.fbLoginButton = Button(panel, "fbLoginButton");
		login.okLoginButton = Button(panel, "okLoginButton");
		login.googleLoginButton = Button(panel, "googleLoginButton");
		login.leaderBoardsButton = Button(menu.gameObject, "leaderBoardsButton");
		login.SetLevelConfig(LevelConfig.LoadAll()[0]);
		SceneList.Counter(menu.gameObject, ResourceType.Friends, new Vector3(-450, 250, 0));
		SceneList.Counter(menu.gameObject, ResourceType.Gift, new Vector3(-150, 250, 0));
	}

	/// <summary>The friends counter on the map's HUD, and the friends' marker prefab.</summary>
	public static void ComposeMap(WorldMapLogic world, GameObject hud)
	{
		SceneList.Counter(hud, ResourceType.Friends, new Vector3(-200, 300, 0));
		GameObject marker = world.friendButtonPrefab.gameObject;
		marker.SetActive(false);
		marker.AddComponent<BoxCollider2D>();
	}

	/// <summary>The popups' editor-wired buttons, and a checkbox on each friend tile (the popup's and its tile prefab).</summary>
	public static void ComposePopup(IngamePopup popup)
	{
		List<FriendButton> tiles = new List<FriendButton>(popup.GetComponentsInChildren<FriendButton>(true));
		FriendButton prefab = popup is SendMassGiftPopup send ? send.extistingFriendButtonPrefab : popup is AskMassGiftPopup ask ? ask.extistingFriendButtonPrefab : popup is InviteFriendsPopup invite ? invite.extistingFriendButtonPrefab : null;
		if (prefab != null)
		{
			tiles.Add(prefab);
		}
		foreach (FriendButton tile in tiles)
		{
			if (tile.GetComponent<UIToggle>() == null)
			{
				tile.gameObject.AddComponent<UIToggle>();
				tile.gameObject.AddComponent<BoxCollider>();
			}
		}
		if (popup is FriendProfilePopup profile)
		{
			SceneList.Message(profile.SendGiftButton, "SendGift");
			SceneList.Message(profile.RequestGiftButton, "RequestGift");
			SceneList.Message(profile.MessageButton, "Message");
			SceneList.Message(profile.DuelButton, "Duel");
			SceneList.Message(profile.UnlockButton, "UnlockLevel");
		}
		else if (popup is RequestGiftPopup)
		{
			SceneList.Message(SceneList.NewButton(popup.gameObject, "acceptButton"), "AcceptRequest");
			SceneList.Message(SceneList.NewButton(popup.gameObject, "declineButton"), "DeclineRequest");
		}
	}

	static UIButton Button(GameObject parent, string name)
	{
		UIButton button = SceneList.NewButton(parent, name);
		button.gameObject.AddComponent<BoxCollider>();
		return button;
	}
}
