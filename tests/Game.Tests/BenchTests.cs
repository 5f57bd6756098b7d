// The popup test bench and its test data, the star test, the cheats, the bot mode and the sample scripts.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class BenchTests : IDisposable
{
	static bool MenuShown()
	{
		return TestGame.Find("MainMenuLogic/mainMenuButton/playButton") != null;
	}

	static bool Shown(Type type)
	{
		return Object.FindObjectsOfType(type).Cast<Component>().Any(c => c.gameObject.activeInHierarchy);
	}

	static float Signed(float angle)
	{
		return ((angle % 360f) + 540f) % 360f - 180f;
	}

	/// <summary>Popups whose own rules show another popup (premium before VIP while ads show) or nothing (no login with fake friends) on the bench.</summary>
	static readonly string[] Routed = { "VipPopup" };
	static readonly string[] Silent = { "LoginPopup" };

	/// <summary>The bench, started as its scene: its buttons open each popup it lists; the world map one opens the map.</summary>
	[Fact]
	public void PopupBenchOpensEachPopupItLists()
	{
		using (TestGame game = new TestGame(true, Scenes.PopupsTest.ToString()))
		{
			Assert.True(game.RunUntil(() => Application.loadedLevelName == "PopupsTest", 2f));
			PopupsTest bench = Object.FindObjectOfType<PopupsTest>();
			Player.Run(0.5f);
			Assert.True(GlobalSetup.cheats && GlobalSetup.fakeFriends && GlobalSetup.fakePurchases);
			Assert.NotNull(The.gameLogic);
			Assert.NotNull(The.progress);
			List<UIButton> buttons = bench.GetComponentsInChildren<UIButton>().Where(b => b.transform.parent == bench.transform).ToList();
			Assert.Equal(56, buttons.Count);
			Func<UIButton, string> label = b => b.GetComponentInChildren<UILabel>().text;
			UIButton map = buttons.Single(b => label(b) == "WorldMapPopup");
			List<string> notShown = new List<string>();
			foreach (UIButton button in buttons.Where(b => b != map))
			{
				string name = label(button);
				Type popup = typeof(PopupsTest).Assembly.GetType(name);
				GameStart.Tap(button.gameObject);
				bool shown = popup == null || Routed.Contains(name) ? IngamePopup.PopupsShown() : Shown(popup);
				Player.Run(1.5f);
				if (!button.isEnabled || !(shown || Silent.Contains(name)))
				{
					notShown.Add(name);
				}
				for (int i = 0; i < 10 && IngamePopup.PopupsShown(); i++)
				{
					IngamePopup.CloseAll(null);
					Player.Run(1f);
				}
			}
			Assert.Empty(notShown);
			Assert.Empty(Player.Exceptions);
			GameStart.Tap(map.gameObject);
			Assert.True(game.RunUntil(() => Application.loadedLevelName == "Map", 3f));
		}
	}

	/// <summary>The bench, started as its scene, whose button opens the popup.</summary>
	static T OpenOnBench<T>(TestGame game) where T : IngamePopup
	{
		OpenOnBench(game, typeof(T).Name);
		return Object.FindObjectOfType<T>();
	}

	static void OpenOnBench(TestGame game, string popup)
	{
		Assert.True(game.RunUntil(() => Application.loadedLevelName == "PopupsTest", 2f));
		Player.Run(0.5f);
		GameStart.Tap(Object.FindObjectOfType<PopupsTest>().GetComponentsInChildren<UIButton>().First(b => b.GetComponentInChildren<UILabel>().text == popup).gameObject);
		Player.Run(2f);
	}

	/// <summary>The bench's life and star bonus notices name what was got.</summary>
	[Fact]
	public void TheLifeAndStarBonusNoticesSayWhatWasGot()
	{
		using (TestGame game = new TestGame(false, Scenes.PopupsTest.ToString()))
		{
			Assert.Matches(@"^You got \d+ \[life\]!$", OpenOnBench<BonusPopupLife>(game).PopupName.text);
			IngamePopup.CloseAll(null);
			Assert.Matches(@"^You got \d+ \[star\]!$", OpenOnBench<BonusPopupStars>(game).PopupName.text);
		}
	}

	/// <summary>The bench's pause popup leaves its level as lost, a life gone: restart plays the level again, to-menu goes on by the
	/// lose popup to the map.</summary>
	[Fact]
	public void ThePausePopupsRestartAndToMenuLeaveTheLevel()
	{
		foreach (string[] way in new[] { new[] { "restartButton", "Game" }, new[] { "toMenuButton", "Map" } })
		{
			using (TestGame game = new TestGame(false, Scenes.PopupsTest.ToString()))
			{
				OpenOnBench<LevelPausePopup>(game);
				game.Commands("tap UI Root/LevelPausePopup(Clone)/" + way[0], "wait 1", "tap UI Root/LiveLostPopup(Clone)/CloseButton", "wait 1");
				Assert.Equal(RubySetup.MaxLives - 1, Wealth.Get(WealthType.LIVES));
				if (way[1] == "Map")
				{
					game.Commands("tap UI Root/LoseLevelPopup(Clone)/ToMapButton");
				}
				Assert.True(game.RunUntil(() => Application.loadedLevelName == way[1], 5f));
				Assert.Empty(Player.Exceptions);
			}
		}
	}

	/// <summary>With fake friends the bench's friends are the test friends (three to eleven): the mass gift and ask popups list
	/// them, six at most; send gift, gift back and request gift reach the server.</summary>
	[Fact]
	public void TheBenchListsTheTestFriendsAndItsGiftsReachTheServer()
	{
		using (TestGame game = new TestGame(true, Scenes.PopupsTest.ToString()))
		{
			Assert.True(game.RunUntil(Integration.IsOnline, 5f));
			Assert.InRange(OpenOnBench<SendMassGiftPopup>(game).GetComponentsInChildren<FriendButton>().Length, 3, 6);
			IngamePopup.CloseAll(null);
			Assert.InRange(OpenOnBench<AskMassGiftPopup>(game).GetComponentsInChildren<FriendButton>().Length, 3, 6);
			IngamePopup.CloseAll(null);
			game.Start.Server.GiftCooldown = TimeSpan.Zero;
			foreach (string button in new[] { "SendGiftPopup/SendGiftButton", "ReceivedGiftPopup/GiftBackButton", "FriendProfilePopup/RequestGiftButton" })
			{
				int gifts = game.Start.Server.Received.Count(u => u == "integration/gift");
				OpenOnBench(game, button.Split('/')[0]);
				game.Commands("tap UI Root/" + button.Replace("/", "(Clone)/"));
				Assert.True(game.RunUntil(() => game.Start.Server.Received.Count(u => u == "integration/gift") == gifts + 1, 2f));
				IngamePopup.CloseAll(null);
				Player.Run(1f);
			}
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void TheStarsScreenListsItsPacksAndAPackBuysStarsWithRubies()
	{
		using (TestGame game = new TestGame(false, Scenes.PopupsTest.ToString()))
		{
			BuyStarsScreenPopup screen = OpenOnBench<BuyStarsScreenPopup>(game);
			Assert.Equal(RubySetup.StarsExchangeRates.Count, screen.buyGold.Count(p => p.activeInHierarchy));
			Assert.Equal(RubySetup.StarsExchangeRates[1].Value + " [ruby]", screen.buyGold[1].transform.Find("PriceButton/ButtonLabel").GetComponent<UILabel>().text);
			int rubies = Wealth.Get(WealthType.RUBIES);
			GameStart.Tap(screen.buyGold[1]);
			Assert.Equal(rubies - RubySetup.StarsExchangeRates[1].Value, Wealth.Get(WealthType.RUBIES));
			Assert.Empty(Player.Exceptions);
		}
	}

	/// <summary>The bench's payments reach the store, which refuses them unpaid: the unlock popup's ruby button opens the shop,
	/// which lists its packs, and a pack is refused; VIP shows the premium offer with its prices, refused; a gift card's code is refused.</summary>
	[Fact]
	public void TheBenchsPaymentsReachTheStoreWhichRefusesThem()
	{
		using (TestGame game = new TestGame(false, Scenes.PopupsTest.ToString()))
		{
			List<string> logged = new List<string>();
			Application.RegisterLogCallback((condition, trace, type) => logged.Add(condition));
			OpenOnBench<CampaignUnlockPopup>(game);
			game.Commands("tap UI Root/CampaignUnlockPopup(Clone)/RubyButton", "wait 1");
			BuyScreenButton[] packs = Object.FindObjectOfType<BuyScreenNew>().GetComponentsInChildren<BuyScreenButton>();
			Assert.Equal(new[] { "$0.99", "$1.99", "$4.99", "$9.99" }, packs.Select(p => p.priceLabel.text));
			GameStart.Tap(packs[1].gameObject);
			Refused(game);
			Assert.Equal("purchase_120_rubies", AppStore.Purchases.Last());
			OpenOnBench<VipPopup>(game);
			PremiumPopup premium = Object.FindObjectOfType<PremiumPopup>();
			Assert.Equal(new[] { "$4.99", "$2.99" }, new[] { premium.PremiumPrice.text, premium.NoAdsPrice.text });
			GameStart.Tap(premium.PremiumButton.gameObject);
			Refused(game);
			Assert.Equal("premium_account", AppStore.Purchases.Last());
			OpenOnBench<GiftCardPopup>(game);
			game.Commands("type UI Root/GiftCardPopup(Clone)/message CARD-1", "tap UI Root/GiftCardPopup(Clone)/activateButton");
			Refused(game);
			Assert.Contains("AppStore: gift card code CARD-1 refused", logged);
			Application.RegisterLogCallback(null);
			Assert.Equal(55, Wealth.Get(WealthType.RUBIES));
			Assert.Empty(Player.Exceptions);
		}
	}

	/// <summary>The payment error shows; the popups then close.</summary>
	static void Refused(TestGame game)
	{
		Assert.True(game.RunUntil(() => Shown(typeof(PaymentErrorPopup)), 1f));
		IngamePopup.CloseAll(null);
		Player.Run(1f);
	}

	/// <summary>Popups over popups on the bench: the unlock popup's ruby button opens the shop and closes itself, and closing the shop
	/// lets the game go on; Back closes the topmost shown popup, passing over a closed buy-booster popup, and one press closes one.</summary>
	[Fact]
	public void StackedPopupsEndTheirPauseAndBackClosesTheTopmostShownOneOnce()
	{
		using (TestGame game = new TestGame(false, Scenes.PopupsTest.ToString()))
		{
			// The bench starts unpaused, as a first scene does, whatever an earlier test's level left.
			GlobalLogic.ResetPause();
			OpenOnBench<CampaignUnlockPopup>(game);
			Assert.True(GlobalLogic.IsPaused());
			game.Commands("tap UI Root/CampaignUnlockPopup(Clone)/RubyButton", "wait 1", "tap UI Root/BuyScreenNew(Clone)/CloseCross", "wait 1");
			Assert.False(IngamePopup.PopupsShown());
			Assert.False(GlobalLogic.IsPaused());
			OpenOnBench(game, "CampaignUnlockPopup");
			OpenOnBench(game, "BuySpellPopup");
			game.Commands("tap UI Root/BuySpellPopup(Clone)/CloseCross", "wait 1", "key Escape", "wait 1");
			Assert.False(IngamePopup.PopupsShown());
			OpenOnBench(game, "CampaignUnlockPopup");
			OpenOnBench(game, "LoseLevelPopup");
			game.Commands("key Escape", "wait 1");
			Assert.False(Shown(typeof(LoseLevelPopup)));
			Assert.True(Shown(typeof(CampaignUnlockPopup)));
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void ABugReportTypedOnTheBenchReachesTheServer()
	{
		using (TestGame game = new TestGame(true, "PopupsTest"))
		{
			Player.Run(0.5f);
			string label = TestGame.Shown().First(l => l.EndsWith("text=\"ReportBugPopup\"")).Split(' ')[0];
			game.Commands("tap " + label.Replace("/Label", ""), "wait 1", "type UI Root/ReportBugPopup(Clone)/message It crashes on level 3", "tap UI Root/ReportBugPopup(Clone)/sendButton");
			Assert.True(game.RunUntil(() => game.Start.Server.Statistics.Any(s => s.ToString().Contains("It crashes on level 3")), 5f));
		}
	}

	/// <summary>The bench's and the bot's switches and the dev level's campaign requirement are static: later tests start without them.</summary>
	public void Dispose()
	{
		GlobalSetup.cheats = GlobalSetup.fakeFriends = GlobalSetup.fakePurchases = GlobalSetup.bot = GlobalSetup.developer = false;
		foreach (CampaignConfig config in CampaignSetup.Campaigns.Values)
		{
			config.levelRequirements = new LevelRequirementsNone();
		}
	}

	/// <summary>The test animation takes the bench's level and score and starts from a zero score.</summary>
	[Fact]
	public void StarTestAnimationShowsTheTestLevelsTargets()
	{
		using (TestGame game = new TestGame(false))
		{
			Assert.True(game.RunUntil(MenuShown, 10f));
			StarsWidget stars = (StarsWidget)Player.MakeObject(typeof(StarsWidget), false);
			stars.star1.atlas = stars.star2.atlas = stars.star3.atlas = (UIAtlas)Player.MakeObject(typeof(UIAtlas), true);
			stars.StartTestAnimation();
			Assert.Equal("DevLevel", The.level.name);
			Assert.True(The.gameLogic.score >= 0);
			Assert.Equal("0", stars.scoreLabel.text);
			Assert.Equal(The.level.GetNeededScoreFor(3).ToString(), stars.star3label.text);
			Assert.Empty(Player.Exceptions);
		}
	}

	/// <summary>F6 saves on the menu; on the map's campaign screen only with cheats on; developers see the server and their uid.</summary>
	[Fact]
	public void F6SavesOnTheMenuAndOnTheCampaignScreenOnlyWithCheats()
	{
		using (TestGame game = new TestGame())
		{
			Assert.True(game.RunUntil(MenuShown, 10f));
			PlayerPrefs.SetString("Progress", "");
			GlobalSetup.developer = true;
			Player.PressKey(KeyCode.F6);
			Player.Step();
			Assert.NotEmpty(PlayerPrefs.GetString("Progress"));
			Assert.Contains(GUI.LastDrawn, d => d.Contains(ServerSetup.LobbyServerAddress));
			GlobalSetup.developer = false;

			game.Commands("tap MainMenuLogic/mainMenuButton/playButton", "wait 5", "tap UI Root/campaignsButton", "wait 1");
			Assert.NotNull(CampaignSelectionScreen.GetInstance());
			foreach (bool cheats in new[] { false, true })
			{
				GlobalSetup.cheats = cheats;
				PlayerPrefs.SetString("Progress", "");
				Player.PressKey(KeyCode.F6);
				Player.Step();
				Assert.Equal(cheats, PlayerPrefs.GetString("Progress") != "");
			}
			Assert.Empty(Player.Exceptions);
		}
	}

	/// <summary>The bench's campaign screen: a campaign button starts its campaign on the map.</summary>
	[Fact]
	public void TheBenchsCampaignButtonStartsItsCampaign()
	{
		using (TestGame game = new TestGame(false, Scenes.PopupsTest.ToString()))
		{
			OpenOnBench<CampaignSelectionScreen>(game);
			game.Commands("tap UI Root/CampaignSelectionScreen(Clone)/campaign1");
			Assert.True(game.RunUntil(() => Application.loadedLevelName == "Map", 5f));
			Assert.Empty(Player.Exceptions);
		}
	}

	/// <summary>In bot mode the focused button of a popup is pressed by itself; otherwise it only pulses.</summary>
	[Fact]
	public void BotPressesTheFocusedButton()
	{
		using (TestGame game = new TestGame(false))
		{
			Assert.True(game.RunUntil(MenuShown, 10f));
			GlobalSetup.bot = false;
			ConfirmPopup.ShowPopup("Header");
			Player.Run(3f);
			Assert.True(Shown(typeof(ConfirmPopup)));
			GlobalSetup.bot = true;
			Assert.True(game.RunUntil(() => !Shown(typeof(ConfirmPopup)), 3f));
			Assert.Empty(Player.Exceptions);
		}
	}

	/// <summary>The Samples scene's scripts answer the start's commands (a dragged item lands on its surface, a click
	/// picks a colour, opens a label's link and the bench; a drag spins, moves a slider and the pointer); the others turn,
	/// follow, download, deform and build a mesh by themselves.</summary>
	[Fact]
	public void SamplesSceneAnswersTheStartsCommands()
	{
		using (TestGame game = new TestGame(false, "Samples"))
		{
			System.IO.Directory.CreateDirectory(System.IO.Path.Combine(game.DataDir, "logo"));
			System.IO.File.WriteAllBytes(System.IO.Path.Combine(game.DataDir, "logo", "logo.jpg"), new byte[] { 0xFF, 0xD8, 0xFF, 0xC0, 0, 11, 8, 0, 64, 0, 32, 1, 1, 0x11, 0, 0xFF, 0xD9 });
			// The mesh's sprite is twice as wide as it is high, and its material is made at once, as the editor's execute asks.
			MeshFromSprite fromSprite = Object.FindObjectOfType<MeshFromSprite>();
			fromSprite.spriteRenderer.sprite = Sprite.Create(new Texture2D(200, 100), new Rect(0, 0, 200, 100), new Vector2(0.5f, 0.5f));
			fromSprite.execute = true;
			game.Commands("wait 0.5", "drag ExampleDragDropItem 288 0", "tap SetColorOnSelection", "tap OpenURLOnClick", "drag SpinWithMouse 20 0", "drag UISliderColors -50 0", "drag Tutorial5 -50 0", "drag PanWithMouse 640 0", "wait 1");
			string[] shown = TestGame.Shown();
			Assert.Null(TestGame.Find("ExampleDragDropItem"));
			Assert.Equal(new Vector3(4, -3, 0), TestGame.Find("ExampleDragDropSurface").transform.GetChild(0).position);
			Assert.Contains("SetColorOnSelection [UIWidget,SetColorOnSelection,UIPopupList] color=(1,0,0,1)", shown);
			Assert.Equal("https://example.com/samples", Player.LastOpenedUrl);
			Assert.Contains("SpinWithMouse [SpinWithMouse] rotation=(0,350,0)", shown);
			Assert.Contains("UISliderColors [UISliderColors,UISlider] value=0.75", shown);
			Assert.Contains("UISliderColors/sprite [UISprite] color=(0.5,0.96,0.01,1)", shown);
			Assert.Equal(Mathf.Lerp(2f, 0.5f, 0.75f), TestGame.Find("Tutorial5/tween").GetComponent<TweenScale>().duration, 3);
			Assert.InRange(TestGame.Find("PanWithMouse").transform.localEulerAngles.y, 4f, 5.01f);
			Assert.Equal(6.75f, TestGame.Find("WindowAutoYaw").transform.localEulerAngles.y, 2);
			Transform target = TestGame.Find("target").transform;
			Assert.True(Vector3.Distance(TestGame.Find("LookAtTarget").transform.rotation * Vector3.forward, Vector3.right) < 0.01f);
			Transform follower = TestGame.Find("FollowWorldTarget").transform;
			Assert.True(Vector3.Distance(target.position, follower.position) < 0.01f);
			target.gameObject.SetActive(false);
			Player.Step();
			target.position = new Vector3(5, 1, 0);
			target.gameObject.SetActive(true);
			Player.Step();
			Assert.True(follower.gameObject.activeInHierarchy);
			Assert.True(Vector3.Distance(target.position, follower.position) < 0.01f);
			Assert.InRange(TestGame.Find("RandomRotation").transform.localEulerAngles.z, 10f, 20f);
			Assert.Contains(shown, l => l.StartsWith("Rotation [Rotation,TweenRotation] rotation=("));
			Assert.Equal((QualitySettings.GetQualityLevel() + 1) * 100, Shader.globalMaximumLOD);
			Assert.Contains(shown, l => l.StartsWith("DownloadTexture [UITexture,DownloadTexture] texture=file://") && l.EndsWith("logo.jpg"));
			Assert.Equal(Mathf.Sin(Time.realtimeSinceStartup) * 5f, TestGame.Find("TestDesign/label").GetComponent<UILabel>().deformationStyleValue, 3);
			MeshFilter mesh = TestGame.Find("MeshFromSprite").GetComponent<MeshFilter>();
			Assert.Equal(4, mesh.sharedMesh.vertices.Length);
			Assert.Equal(6, mesh.sharedMesh.triangles.Length);
			Assert.Equal(new Vector2(1, 1.5f), mesh.sharedMesh.uv[2]);
			Assert.NotNull(mesh.GetComponent<MeshRenderer>().sharedMaterial);
			Mesh built = mesh.sharedMesh;
			Player.Step();
			Assert.True(built == null);
			Assert.Equal(4, mesh.sharedMesh.vertices.Length);
			game.Commands("tap LoadLevelOnClick");
			Assert.True(game.RunUntil(() => Application.loadedLevelName == "PopupsTest", 2f));
			Assert.Empty(Player.Exceptions);
		}
	}
}
