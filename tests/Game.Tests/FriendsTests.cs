// Friends, gifts, invites, leaderboards and sharing, from the start: two devices on one server stand-in.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class FriendsTests : IDisposable
{
	/// <summary>
	/// Each test gets its own local server and its own temporary folder. xUnit calls Dispose after
	/// every test.
	/// </summary>
	readonly GameServer.LocalGameServer server = new GameServer.LocalGameServer();
	readonly string url;
	/// <summary>
	/// The GUID keeps each test's device folders apart from every other run.
	/// </summary>
	readonly string root = Path.Combine(Path.GetTempPath(), "friends-test-" + Guid.NewGuid().ToString("N"));
	/// <summary>
	/// The device that is running now, or null when none is; only one device runs at a time.
	/// </summary>
	GameStart game;

	public FriendsTests()
	{
		// Start returns the base URL that GameStart.Begin is given for each device.
		url = server.Start();
		Directory.CreateDirectory(root);
	}

	public void Dispose()
	{
		// Quits the game first, so its exception check and shutdown happen while the server still
		// answers. Clearing the variable keeps later tests from reading this test's friends file.
		Quit();
		server.Dispose();
		Environment.SetEnvironmentVariable(SocialNetwork.FriendsFileVariable, null);
		Directory.Delete(root, true);
	}

	/// <summary>Starts the game as this device (its data folder, whose device id is its name), with these friends in the network's list, and waits for the menu and the server's sign-in.</summary>
	void Start(string device, params string[] friends)
	{
		Quit();
		string file = Path.Combine(root, device + ".json");
		// For Start("device-a", "device-b") this writes
		// {"name":"device-a","friends":[{"uid":"device-b","name":"device-b"}]}. Each friend's uid
		// is that device's name.
		File.WriteAllText(file, "{\"name\":\"" + device + "\",\"friends\":[" + string.Join(",", friends.Select(f => "{\"uid\":\"" + f + "\",\"name\":\"" + f + "\"}")) + "]}");
		Environment.SetEnvironmentVariable(SocialNetwork.FriendsFileVariable, file);
		Directory.CreateDirectory(Path.Combine(root, device));
		// The device-id file makes the device id equal to the folder name, so the friend uids
		// written above match the other devices.
		File.WriteAllText(Path.Combine(root, device, "device-id"), device);
		// Sign-ins are counted before the start, so the wait below needs a new one from this
		// device, not one left over from an earlier device.
		int signIns = server.Received.Count(u => u.StartsWith("account"));
		game = GameStart.Begin(Path.Combine(root, device), 1, url);
		Assert.True(RunUntil(() => GameStart.Find("MainMenuLogic/mainMenuButton/playButton") != null && server.Received.Count(u => u.StartsWith("account")) > signIns));
		Player.Run(0.5f);
	}

	void Quit()
	{
		// Checks for exceptions before disposing the game, so an error counts against the device
		// that raised it. Player.Reset then clears the player state for the next device.
		if (game != null)
		{
			Assert.Empty(Player.Exceptions);
			game.Dispose();
			Player.Reset();
			game = null;
		}
	}

	bool RunUntil(Func<bool> condition, float seconds = 10f)
	{
		// Time is counted in game frames of Player.FrameTime, not wall time. The condition is
		// checked once more at the end, so it still counts if it turns true on the last frame.
		for (float t = 0; t < seconds && !condition(); t += Player.FrameTime)
		{
			Player.Step();
		}
		return condition();
	}

	void Tap(string path)
	{
		GameObject go = GameStart.Find(path);
		// On failure, the message lists every object GameStart.Show reports, to show what the
		// scene held instead.
		Assert.True(go != null, "no " + path + " in\n" + string.Join("\n", GameStart.Show()));
		GameStart.Tap(go);
		Player.Step();
	}

	static string Label(string path)
	{
		// Reads the first UILabel under the object; a path that is not found throws instead of
		// returning null.
		return GameStart.Find(path).GetComponentInChildren<UILabel>().text;
	}

	static bool Shown(string popup)
	{
		// Popups exist as clones under UI Root, so a popup counts as shown while its clone exists.
		return GameStart.Find("UI Root/" + popup + "(Clone)") != null;
	}

	/// <summary>Starts the device signed in to the network: by its login button, unless it stayed signed in.</summary>
	void LogIn(string device, params string[] friends)
	{
		Start(device, friends);
		// A device that stayed signed in from an earlier start has no login button, so the tap is
		// skipped.
		if (GameStart.Find("MainMenuLogic/loginPanel/fbLoginButton") != null)
		{
			Tap("MainMenuLogic/loginPanel/fbLoginButton");
		}
		Assert.True(RunUntil(() => server.Received.Contains("integration/syncFriends")));
		Player.Run(0.5f);
	}

	/// <summary>The friend's gift reaches the other device on its next poll.</summary>
	bool GiftArrives(string popup)
	{
		// The wait is one poll interval plus three seconds, so at least one poll falls inside it.
		return RunUntil(() => Shown(popup), Friends.pollInterval + 3f);
	}

	[Fact]
	public void LoggingInWithANetworkShowsItsFriendsInTheCounterAndHidesTheLoginButtons()
	{
		Start("device-a", "device-b", "device-c");
		// Before sign-in, the counter shows the login text and there is no gift counter. After
		// sign-in, it counts the two friends in the order the file lists them.
		Assert.Equal(Localization.Get("LoginSmall"), Label("MainMenuLogic/FriendsCounter"));
		Assert.Null(GameStart.Find("MainMenuLogic/GiftCounter"));
		Tap("MainMenuLogic/loginPanel/fbLoginButton");
		Player.Step();
		Assert.True(SocialNetwork.IsSignedIn);
		Assert.Null(GameStart.Find("MainMenuLogic/loginPanel"));
		Assert.True(RunUntil(() => Label("MainMenuLogic/FriendsCounter") == "2"));
		Assert.NotNull(GameStart.Find("MainMenuLogic/GiftCounter"));
		Assert.Equal(new[] { "device-b", "device-c" }, Friends.GetFriends().Select(f => f.uid));
	}

	[Fact]
	public void PlayHidesTheLoginButtonsWhileTheMapLoads()
	{
		Start("device-a", "device-b");
		Assert.NotNull(GameStart.Find("MainMenuLogic/loginPanel/fbLoginButton"));
		GameStart.Tap(GameStart.Find("MainMenuLogic/mainMenuButton/playButton"));
		// The scene name is still Main just after the tap, before any frame has run, yet the login
		// panel is already gone.
		Assert.Equal("Main", Application.loadedLevelName);
		Assert.Null(GameStart.Find("MainMenuLogic/loginPanel"));
		Assert.True(RunUntil(() => Application.loadedLevelName == "Map"));
	}

	[Fact]
	public void TheMapShowsEachFriendWithAFaceAtTheLevelTheyReached()
	{
		Start("device-b");
		// device-b reports a win on level 2 with score 1234. device-a should then see device-b's
		// face placed within two units of that level's button.
		Server.SendPostRequest(LevelDoneRequest.GetLevelDoneRequest(2, Campaign.FirstCampaign, true, 1234), null);
		Player.Run(1f);
		LogIn("device-a", "device-b", "device-c");
		Tap("MainMenuLogic/mainMenuButton/playButton");
		Assert.True(RunUntil(() => Application.loadedLevelName == "Map" && UnityEngine.Object.FindObjectsOfType<FriendButtonUnity>().Length == 2));
		FriendButtonUnity b = UnityEngine.Object.FindObjectsOfType<FriendButtonUnity>().Single(m => m.name == "friend-device-b");
		LevelButtonNewUnity level = UnityEngine.Object.FindObjectsOfType<LevelButtonNewUnity>().Single(l => l.campaign == Campaign.FirstCampaign && l.levelIndex == 2);
		Assert.True(Vector3.Distance(b.transform.position, level.transform.position) < 2f);
		Assert.Equal("rubychomp-monster-icon300", b.PhotoTexture.material.mainTexture.name);
		// device-b's lives are full: no life to send.
		Player.Run(1f);
		Assert.False(b.lifeButton.activeSelf);
	}

	[Fact]
	public void TheLevelStartPopupShowsTheFriendsScores()
	{
		Start("device-b");
		// device-b scores 1234 on level 1, and device-a saves 500 on the same level on its own
		// device.
		Server.SendPostRequest(LevelDoneRequest.GetLevelDoneRequest(1, Campaign.FirstCampaign, true, 1234), null);
		Player.Run(1f);
		LogIn("device-a", "device-b", "device-c");
		LevelConfig level = LevelConfig.LoadAll().First(l => l.Campaign == Campaign.FirstCampaign && l.Index == 1);
		ProgressLogic.SaveLevelResult(level, 500);
		TestGame.OpenStartPopup(1);
		// Matches lines from GameStart.Show whose path ends in score or score#n followed by a
		// space.
		Func<string, bool> score = s => System.Text.RegularExpressions.Regex.IsMatch(s, "/score(#[0-9]+)? ");
		Assert.True(RunUntil(() => GameStart.Show().Any(s => score(s) && s.Contains("\"1234\""))), string.Join("\n", GameStart.Show()));
		// device-c, whom the server does not know, has no score: only the player's own shows 500.
		Player.Run(1f);
		Assert.Single(GameStart.Show(), s => score(s) && s.Contains("\"500\""));
		// The friend who scored more stands above the player, in place 1 with the gold medal.
		FriendScore[] rows = UnityEngine.Object.FindObjectsOfType<FriendScore>().OrderByDescending(r => r.transform.localPosition.y).ToArray();
		Assert.Equal(new[] { "1234 1 MedalGold", "500 2 MedalSilver" }, rows.Select(r => r.score.text + " " + r.Place.text + " " + r.cup.spriteName));
		// A scores panel made without the no-friends label loads the scores as well.
		DifficultySelectorPopup popup = UnityEngine.Object.FindObjectOfType<DifficultySelectorPopup>();
		GameStart.Tap(popup.CloseButton.gameObject);
		Player.Run(1f);
		popup.friendScores.noFriendsLabel = null;
		GameStart.Tap(CampaignMapUnity.GetInstance().GetLevelButtonList().First(b => b.levelIndex == 1).gameObject);
		Assert.True(RunUntil(() => !popup.friendScores.loadingFriends.activeSelf));
		Assert.Empty(Player.Exceptions);
	}

	[Fact]
	public void ANetworkSignInReachesTheServerAndLastsAcrossStarts()
	{
		LogIn("device-a", "device-b");
		// Once device-a signs in, it starts again later without the login panel. Each of its two
		// starts sends its own account/fbauth to the server, and the counter shows its one friend.
		Assert.Contains("account/fbauth", server.Received);
		Start("device-b");
		Start("device-a", "device-b");
		Assert.Null(GameStart.Find("MainMenuLogic/loginPanel"));
		Assert.Equal(2, server.Received.Count(u => u == "account/fbauth"));
		Assert.True(RunUntil(() => Label("MainMenuLogic/FriendsCounter") == "1"));
	}

	[Fact]
	public void WithGooglePlusTheFriendsCounterShowsTheCupAndOpensTheLeaderboard()
	{
		// Partner and payment service are static. The finally block restores them so later tests
		// run with the default partner.
		PartnerSetup.partner = PartnerKind.GooglePlus;
		The.paymentService = null;
		// The campaigns refilled with this start's levels, as in a fresh process.
		AllLevels.levelsFilled = false;
		foreach (CampaignConfig config in CampaignSetup.Campaigns.Values)
		{
			config.Levels.Clear();
		}
		try
		{
			Start("device-a", "device-b");
			Tap("MainMenuLogic/loginPanel/googleLoginButton");
			// With this partner the counter text starts with the [cup] tag. Tapping it opens one
			// more leaderboard, counted by the log entries that start with "leaderboard".
			Assert.True(RunUntil(() => GameStart.Find("MainMenuLogic/FriendsCounter") != null && Label("MainMenuLogic/FriendsCounter").StartsWith("[cup]")));
			int boards = SocialNetwork.log.Count(l => l.StartsWith("leaderboard"));
			Tap("MainMenuLogic/FriendsCounter");
			Assert.Equal(boards + 1, SocialNetwork.log.Count(l => l.StartsWith("leaderboard")));
			// Quit runs inside try, so the game is disposed before the partner is reset.
			Quit();
		}
		finally
		{
			PartnerSetup.partner = PartnerSetup.DefaultPartner;
			The.paymentService = null;
		}
	}

	[Fact]
	public void TheLoginPopupLogsInAndRunsItsActionOnce()
	{
		Start("device-a", "device-b");
		int done = 0;
		// Before sign-in the popup is shown and its action waits. After login it runs once. Once
		// signed in, ShowPopup runs the action at once without a popup.
		LoginPopup.ShowPopup(() => done++);
		Player.Step();
		Assert.True(Shown("LoginPopup"));
		Tap("UI Root/LoginPopup(Clone)/loginButtons/fbLoginButton");
		Assert.True(RunUntil(() => !Shown("LoginPopup")));
		Assert.Equal(1, done);
		LoginPopup.ShowPopup(() => done++);
		Assert.Equal(2, done);
	}

	[Fact]
	public void LivesSentToAFriendArriveOnTheOtherDeviceWhichSendsOneBack()
	{
		// device-b starts once so the server has signed it in before device-a sends to it.
		Start("device-b");
		LogIn("device-a", "device-b");
		Tap("MainMenuLogic/GiftCounter");
		Assert.True(Shown("SendMassGiftPopup"));
		Tap("UI Root/SendMassGiftPopup(Clone)/sendGiftsButton");
		Assert.True(RunUntil(() => server.Received.Contains("integration/gift")));
		Assert.True(Shown("GiftSentPopup"));
		Player.Run(1f);
		Tap("MainMenuLogic/GiftCounter");
		// Right after sending, the gift counter opens the timer popup instead of the send popup.
		Assert.True(Shown("GiftNotSentTimerPopup"));

		// device-c sends device-b a life as well: device-b's popup shows device-a's, and gifting back reaches both.
		LogIn("device-c", "device-b");
		Tap("MainMenuLogic/GiftCounter");
		Tap("UI Root/SendMassGiftPopup(Clone)/sendGiftsButton");
		Assert.True(RunUntil(() => server.Received.Count(u => u == "integration/gift") == 2));

		LogIn("device-b", "device-a", "device-c");
		Assert.True(GiftArrives("ReceivedGiftPopup"));
		Assert.Contains("device-a", Label("UI Root/ReceivedGiftPopup(Clone)/FriendFullNameLabel"));
		Tap("UI Root/ReceivedGiftPopup(Clone)/GiftBackButton");
		// Gifting back from device-b makes one more gift request for both senders, and each of
		// them then receives a life.
		Assert.True(RunUntil(() => server.Received.Count(u => u == "integration/gift") == 3));
		Assert.True(Shown("MultipleGiftSentPopup"));

		LogIn("device-a", "device-b");
		Assert.True(GiftArrives("ReceivedGiftPopup"));
		LogIn("device-c", "device-b");
		Assert.True(GiftArrives("ReceivedGiftPopup"));
	}

	[Fact]
	public void AFriendCanBeUncheckedAndWithNoneCheckedSendingAsksToPickOne()
	{
		LogIn("device-a", "device-b");
		Tap("MainMenuLogic/GiftCounter");
		FriendButton tile = UnityEngine.Object.FindObjectOfType<SendMassGiftPopup>().GetComponentInChildren<FriendButton>();
		// Tapping the tile unchecks it. With no friend checked, sending shows PickAFriendPopup and
		// no gift request reaches the server.
		GameStart.Tap(tile.gameObject);
		Assert.False(tile.GetComponent<UIToggle>().value);
		Tap("UI Root/SendMassGiftPopup(Clone)/sendGiftsButton");
		Assert.True(Shown("PickAFriendPopup"));
		Player.Run(1f);
		Assert.DoesNotContain("integration/gift", server.Received);
		// Reload draws the friends anew, each checked: sending then sends to them.
		Tap("UI Root/PickAFriendPopup(Clone)/CloseButton");
		Player.Run(1f);
		Tap("UI Root/SendMassGiftPopup(Clone)/reloadButton");
		Assert.True(tile.GetComponent<UIToggle>().value);
		Tap("UI Root/SendMassGiftPopup(Clone)/sendGiftsButton");
		Assert.True(RunUntil(() => server.Received.Contains("integration/gift")));
		Assert.True(Shown("GiftSentPopup"));
	}

	[Fact]
	public void AFriendTileAlreadyInTheGiftPopupsIsFilledCheckedAndSentTo()
	{
		LogIn("device-a", "device-b");
		// The popups made with a friend tile already under their panel.
		SendMassGiftPopup send = (SendMassGiftPopup)PrefabLibrary.GetPopup(typeof(SendMassGiftPopup));
		// The tiles are added to the prefabs before the popups open, so each popup must fill and
		// check the existing tile instead of adding a second one.
		NGUITools.AddChild(send.existingFriendsPanel, send.extistingFriendButtonPrefab.gameObject);
		AskMassGiftPopup ask = (AskMassGiftPopup)PrefabLibrary.GetPopup(typeof(AskMassGiftPopup));
		NGUITools.AddChild(ask.existingFriendsPanel, ask.extistingFriendButtonPrefab.gameObject);
		Tap("MainMenuLogic/GiftCounter");
		FriendButton tile = Assert.Single(UnityEngine.Object.FindObjectOfType<SendMassGiftPopup>().GetComponentsInChildren<FriendButton>());
		Assert.Equal("device-b", tile.FriendFullNameLabel.text);
		Assert.True(tile.GetComponent<UIToggle>().value);
		Tap("UI Root/SendMassGiftPopup(Clone)/sendGiftsButton");
		Assert.True(RunUntil(() => server.Received.Contains("integration/gift")));
		Assert.True(Shown("GiftSentPopup"));
		Tap("UI Root/GiftSentPopup(Clone)/CloseButton");
		Player.Run(1f);

		AskMassGiftPopup.ShowPopup();
		Player.Step();
		tile = Assert.Single(UnityEngine.Object.FindObjectOfType<AskMassGiftPopup>().GetComponentsInChildren<FriendButton>());
		Assert.Equal("device-b", tile.FriendFullNameLabel.text);
		Assert.True(tile.GetComponent<UIToggle>().value);
		Tap("UI Root/AskMassGiftPopup(Clone)/sendGiftsButton");
		Assert.True(RunUntil(() => server.Received.Count(u => u == "integration/gift") == 2));
	}

	[Fact]
	public void AskedLivesAreSentOnAcceptAndNothingOnDecline()
	{
		Start("device-b");
		LogIn("device-a", "device-b");
		AskMassGiftPopup.ShowPopup();
		Player.Step();
		Tap("UI Root/AskMassGiftPopup(Clone)/sendGiftsButton");
		Assert.True(RunUntil(() => server.Received.Contains("integration/gift")));
		Friends.GiveGiftRequest(Friends.GetFriends(), GiftType.GIFT);
		Player.Run(1f);

		LogIn("device-b", "device-a");
		Assert.True(GiftArrives("RequestGiftPopup"));
		// Two items reach device-b: one shows in the popup, and currentGifts holds the other.
		Assert.Equal(2, Friends.currentGifts.Count + 1);
		Tap("UI Root/RequestGiftPopup(Clone)/declineButton");
		Player.Run(1f);
		int gifts = server.Received.Count(u => u == "integration/gift");
		// Declining empties currentGifts and sends no gift. The count taken here is the base for
		// the accept check below.
		Assert.Empty(Friends.currentGifts);

		LogIn("device-a", "device-b");
		Friends.GiveGiftRequest(Friends.GetFriends(), GiftType.GIFT);
		Player.Run(1f);
		// device-c asks device-b as well: device-b's popup shows device-a's request, and accepting answers both.
		LogIn("device-c", "device-b");
		AskMassGiftPopup.ShowPopup();
		Player.Step();
		Tap("UI Root/AskMassGiftPopup(Clone)/sendGiftsButton");
		Player.Run(1f);
		LogIn("device-b", "device-a", "device-c");
		Assert.True(GiftArrives("RequestGiftPopup"));
		Assert.Equal("device-a", Label("UI Root/RequestGiftPopup(Clone)/FriendNameLabel"));
		Tap("UI Root/RequestGiftPopup(Clone)/acceptButton");
		Assert.True(RunUntil(() => server.Received.Count(u => u == "integration/gift") == gifts + 4));

		LogIn("device-a", "device-b");
		Assert.True(GiftArrives("ReceivedGiftPopup"));
		LogIn("device-c", "device-b");
		Assert.True(GiftArrives("ReceivedGiftPopup"));
	}

	[Fact]
	public void AskingForLivesDoesNotStopSendingThemButSendingDoes()
	{
		Start("device-b");
		LogIn("device-a", "device-b");
		// Asking for lives leaves sending open, and the counter still shows the send popup. The
		// first SendGifts goes out; the second shows the timer popup, so two gift requests reach
		// the server in all.
		AskMassGiftPopup.RequestGifts(Friends.GetFriends(), null);
		Player.Run(1f);
		Tap("MainMenuLogic/GiftCounter");
		Assert.True(Shown("SendMassGiftPopup"));
		SendMassGiftPopup.SendGifts(Friends.GetFriends(), null);
		Player.Run(1f);
		SendMassGiftPopup.SendGifts(Friends.GetFriends(), null);
		Player.Step();
		Assert.True(Shown("GiftNotSentTimerPopup"));
		Assert.Equal(2, server.Received.Count(u => u == "integration/gift"));
	}

	[Fact]
	public void EachReceivedLifeAddsALifeUpToTheMostButOnlyOnePopupShows()
	{
		Start("device-b");
		LogIn("device-a", "device-b");
		Friends.GiveGiftRequest(Friends.GetFriends(), GiftType.LIFE);
		Friends.GiveGiftRequest(Friends.GetFriends(), GiftType.LIFE);
		Friends.GiveGiftRequest(Friends.GetFriends(), GiftType.LIFE);
		Player.Run(1f);

		Start("device-b", "device-a");
		// device-b gives up two lives before signing in, so three received lives must stop at
		// RubySetup.MaxLives rather than go past it.
		Wealth.Consume(WealthType.LIVES, 2, TransactionType.LevelLost);
		Assert.Equal(RubySetup.MaxLives - 2, Wealth.Get(WealthType.LIVES));
		Tap("MainMenuLogic/loginPanel/fbLoginButton");
		Assert.True(GiftArrives("ReceivedGiftPopup"));
		Assert.Single(GameStart.Show(), s => s.StartsWith("UI Root/ReceivedGiftPopup(Clone) "));
		// All three lives come in one popup, and its description holds their count.
		Assert.Contains("3", Label("UI Root/ReceivedGiftPopup(Clone)/PopupDescr"));
		Tap("UI Root/ReceivedGiftPopup(Clone)/GiftBackButton");
		Player.Run(2f);
		Assert.False(Shown("ReceivedGiftPopup"));
		Assert.Equal(RubySetup.MaxLives, Wealth.Get(WealthType.LIVES));
		// Closing the gifts-sent popup moves past the other lives, which the first popup covered.
		Tap("UI Root/MultipleGiftSentPopup(Clone)/CloseButton");
		Player.Run(2f);
		Assert.Empty(Friends.currentGifts);
		Assert.False(Shown("ReceivedGiftPopup"));
	}

	[Fact]
	public void AGiftThatArrivesDuringALevelShowsAfterIt()
	{
		LogIn("device-a", "device-b");
		LogIn("device-b", "device-a");
		// Keeps device-b's auth so that device-a's session can later send a request signed as
		// device-b.
		AuthData otherDevice = Auth.currentAuth;

		LogIn("device-a", "device-b");
		TestGame.OpenLevel(1);
		// device-b, signed in on its own device, sends a life while device-a plays.
		AbstractRequest gift = GiftRequest.GetGiftRequest(new System.Collections.Generic.List<FriendInfo> { Friends.GetMyInfo() }, GiftType.LIFE, "life-1");
		// Wraps the request in device-b's auth, so the server takes it as coming from device-b.
		otherDevice.WrapRequest(gift);
		Server.SendPostRequest(gift, null);
		// The gift reaches currentGifts during the level, but its popup waits until the player is
		// back on the map.
		Assert.True(RunUntil(() => Friends.currentGifts.Count == 1, Friends.pollInterval + 3f));
		Player.Run(1f);
		Assert.False(Shown("ReceivedGiftPopup"));
		// Out of the level as a player leaves it: pause, to the menu, and the lose popup's way to the map.
		Tap("GameLogic/pauseButton");
		Player.Run(1f);
		Tap("UI Root/LevelPausePopup(Clone)/toMenuButton");
		Assert.True(RunUntil(() => UnityEngine.Object.FindObjectOfType<LoseLevelPopup>() != null));
		Player.Run(1f);
		GameStart.Tap(UnityEngine.Object.FindObjectOfType<LoseLevelPopup>().ToMapButton.gameObject);
		Assert.True(GiftArrives("ReceivedGiftPopup"));
	}

	[Fact]
	public void AGiftFromSomeoneNotInTheListShowsAsSecret()
	{
		Start("device-b");
		LogIn("device-a", "device-b");
		Friends.GiveGiftRequest(Friends.GetFriends(), GiftType.LIFE);
		Player.Run(1f);
		// device-b signs in with no friends, so the sender is not in its list and the label shows
		// the secret form of the name.
		LogIn("device-b");
		Assert.True(GiftArrives("ReceivedGiftPopup"));
		Assert.Equal("Secret device-a", Label("UI Root/ReceivedGiftPopup(Clone)/FriendFullNameLabel"));
	}

	[Fact]
	public void InviteLeaderboardAndShareGoThroughTheNetwork()
	{
		LogIn("device-a", "device-b");
		Tap("MainMenuLogic/FriendsCounter");
		Assert.True(Shown("InviteFriendsSimplePopup"));
		Tap("UI Root/InviteFriendsSimplePopup(Clone)/inviteButton");
		Tap("MainMenuLogic/leaderBoardsButton");
		// The invite, the leaderboard and the share are each recorded in SocialNetwork.log.
		Share.ShareWin(3, DifficultyLevel.Normal, false);
		Assert.Contains(SocialNetwork.log, l => l.StartsWith("invite"));
		Assert.Contains(SocialNetwork.log, l => l.StartsWith("leaderboard"));
		Assert.Contains(SocialNetwork.log, l => l.StartsWith("post") && l.Contains("content.game.example"));
	}

	[Fact]
	public void TappingAFriendOnTheMapShowsTheProfileWhoseRequestAsksThatFriendForLives()
	{
		Start("device-b");
		LogIn("device-a", "device-b");
		Tap("MainMenuLogic/mainMenuButton/playButton");
		Assert.True(RunUntil(() => Application.loadedLevelName == "Map" && UnityEngine.Object.FindObjectOfType<FriendButtonUnity>() != null));
		Player.Run(0.5f);
		GameStart.Tap(UnityEngine.Object.FindObjectOfType<FriendButtonUnity>().gameObject);
		Player.Step();
		Assert.Equal("device-b", Label("UI Root/FriendProfilePopup(Clone)/FriendNameLabel"));
		// The profile's request button sends a gift request to that friend. Closing the confirm
		// popup closes the profile as well.
		Tap("UI Root/FriendProfilePopup(Clone)/RequestGiftButton");
		Assert.True(RunUntil(() => server.Received.Contains("integration/gift")));
		Tap("UI Root/ConfirmPopup(Clone)/CloseButton");
		Assert.True(RunUntil(() => !Shown("FriendProfilePopup")));
	}
}
