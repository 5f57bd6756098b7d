// Issue 11: the popup test bench and its test data, the star test, the cheats, the bot mode and the sample scripts.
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

	static T Make<T>(string name, Action<T> setup = null) where T : Component
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		T c = go.AddComponent<T>();
		if (setup != null)
		{
			setup(c);
		}
		go.SetActive(true);
		return c;
	}

	/// <summary>Popups whose own rules show another popup (premium before VIP; a notice for no friends) or nothing (no login with fake friends, no network signed in, a campaign whose requirements fit) on the bench.</summary>
	static readonly string[] Routed = { "VipPopup", "AskMassGiftPopup" };
	static readonly string[] Silent = { "LoginPopup", "InviteFriendsSimplePopup", "SendMassGiftPopup", "CampaignUnlockPopup" };

	/// <summary>P1 (and P5's LoadLevelOnClick): a click opens the bench, whose buttons open each popup it lists; the world map one opens the map.</summary>
	[Fact]
	public void PopupBenchOpensEachPopupItLists()
	{
		using (TestGame game = new TestGame())
		{
			Assert.True(game.RunUntil(MenuShown, 10f));
			GameStart.Tap(Make<LoadLevelOnClick>("toBench", l => { l.levelName = Scenes.PopupsTest.ToString(); l.gameObject.AddComponent<BoxCollider>(); }).gameObject);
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

	/// <summary>From the menu to the bench (as its LoadLevelOnClick objects would), whose button opens the popup.</summary>
	static T OpenOnBench<T>(TestGame game) where T : IngamePopup
	{
		Assert.True(game.RunUntil(MenuShown, 10f));
		GameStart.Tap(Make<LoadLevelOnClick>("toBench", l => { l.levelName = Scenes.PopupsTest.ToString(); l.gameObject.AddComponent<BoxCollider>(); }).gameObject);
		Assert.True(game.RunUntil(() => Application.loadedLevelName == "PopupsTest", 2f));
		Player.Run(0.5f);
		GameStart.Tap(Object.FindObjectOfType<PopupsTest>().GetComponentsInChildren<UIButton>().First(b => b.GetComponentInChildren<UILabel>().text == typeof(T).Name).gameObject);
		Player.Run(2f);
		return Object.FindObjectOfType<T>();
	}

	[Fact]
	public void TheStarsScreenListsItsPacksAndAPackBuysStarsWithRubies()
	{
		using (TestGame game = new TestGame(false))
		{
			BuyStarsScreenPopup screen = OpenOnBench<BuyStarsScreenPopup>(game);
			Assert.Equal(RubySetup.StarsExchangeRates.Count, screen.buyGold.Count(p => p.activeInHierarchy));
			Assert.Equal(RubySetup.StarsExchangeRates[0].Value + " [ruby]", screen.buyGold[0].transform.Find("PriceButton/ButtonLabel").GetComponent<UILabel>().text);
			int rubies = Wealth.Get(WealthType.RUBIES);
			GameStart.Tap(screen.buyGold[0]);
			Assert.Equal(rubies - RubySetup.StarsExchangeRates[0].Value, Wealth.Get(WealthType.RUBIES));
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void AGiftCardCodeGoesToTheStoreWhichRefusesIt()
	{
		using (TestGame game = new TestGame(false))
		{
			GiftCardPopup card = OpenOnBench<GiftCardPopup>(game);
			card.message.value = "CARD-1";
			GameStart.Tap(card.transform.Find("activateButton").gameObject);
			Player.Run(1f);
			Assert.NotNull(Object.FindObjectOfType<PaymentErrorPopup>());
			Assert.Empty(Player.Exceptions);
		}
	}

	/// <summary>The bench's and the bot's switches are static: later tests start without them.</summary>
	public void Dispose()
	{
		GlobalSetup.cheats = GlobalSetup.fakeFriends = GlobalSetup.fakePurchases = GlobalSetup.bot = GlobalSetup.developer = false;
	}

	/// <summary>P2: the test animation takes the bench's level and score and starts from a zero score.</summary>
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

	/// <summary>P3: F6 saves on the menu; on the campaign screen only with cheats on; developers see the server and their uid.</summary>
	[Fact]
	public void F6SavesOnTheMenuAndOnTheCampaignScreenOnlyWithCheats()
	{
		using (TestGame game = new TestGame())
		{
			Assert.True(game.RunUntil(MenuShown, 10f));
			PlayerPrefs.DeleteKey("Progress");
			GlobalSetup.developer = true;
			Player.PressKey(KeyCode.F6);
			Player.Step();
			Assert.True(PlayerPrefs.HasKey("Progress"));
			Assert.Contains(GUI.LastDrawn, d => d.Contains(ServerSetup.LobbyServerAddress));
			GlobalSetup.developer = false;

			Player.LoadScene(Scenes.PopupsTest.ToString());
			Player.Run(0.5f);
			CampaignSelectionScreen.ShowPopup(false);
			Player.Run(1f);
			foreach (bool cheats in new[] { false, true })
			{
				GlobalSetup.cheats = cheats;
				PlayerPrefs.DeleteKey("Progress");
				Player.PressKey(KeyCode.F6);
				Player.Step();
				Assert.Equal(cheats, PlayerPrefs.HasKey("Progress"));
			}
			Assert.Empty(Player.Exceptions);
		}
	}

	/// <summary>P4: in bot mode the focused button of a popup is pressed by itself; otherwise it only pulses.</summary>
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

	class DropItem : ExampleDragDropItem
	{
		public void Release(GameObject surface)
		{
			OnDragDropRelease(surface);
		}
	}

	/// <summary>P5: a dropped item becomes a copy of its prefab on the surface, where the pointer was.</summary>
	[Fact]
	public void DroppedItemBecomesItsPrefabOnTheSurface()
	{
		try
		{
			ExampleDragDropSurface surface = Make<ExampleDragDropSurface>("surface");
			surface.transform.localScale = Vector3.one * 2f;
			GameObject prefab = new GameObject("placed");
			DropItem item = Make<DropItem>("item", i => i.prefab = prefab);
			UICamera.lastWorldPosition = new Vector3(1f, 2f, 0f);
			item.Release(surface.gameObject);
			Player.Step();
			Transform placed = surface.transform.GetChild(0);
			Assert.Equal(new Vector3(1f, 2f, 0f), placed.position);
			Assert.Equal(Vector3.one * 2f, placed.localScale);
			Assert.True(item == null);
		}
		finally
		{
			Player.Reset();
		}
	}

	/// <summary>P5: the transform samples turn, follow and spin their objects as their code says.</summary>
	[Fact]
	public void TransformSamplesMoveTheirObjects()
	{
		try
		{
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			Transform target = new GameObject("target").transform;
			target.position = new Vector3(10f, 0f, 0f);
			LookAtTarget look = Make<LookAtTarget>("look", l => l.target = target);
			FollowWorldTarget follow = Make<FollowWorldTarget>("follow", f => f.target = target);
			RandomRotation random = Make<RandomRotation>("random", r => { r.from = new Vector3(0, 0, 10); r.to = new Vector3(0, 0, 20); });
			Rotation rotation = Make<Rotation>("rotation");
			Player.Run(2.5f);
			Assert.True(Vector3.Distance(look.transform.rotation * Vector3.forward, Vector3.right) < 0.01f);
			Assert.True(Vector3.Distance(target.position, follow.transform.position) < 0.01f);
			Assert.InRange(random.transform.localEulerAngles.z, 10f, 20f);
			Assert.InRange(Mathf.Abs(Signed(rotation.transform.localEulerAngles.z - 90f)), 0f, 15f);
			target.gameObject.SetActive(false);
			Player.Step();
			Assert.False(follow.gameObject.activeSelf);
		}
		finally
		{
			Player.Reset();
		}
	}

	/// <summary>P5: the NGUI samples (NGUI.cs), TestDesign and MeshFromSprite on objects made for them (SnapToGrid has no behaviour).</summary>
	[Fact]
	public void WidgetSamplesFollowTheirInputs()
	{
		try
		{
			Player.SetMousePosition(new Vector3(Screen.width, Screen.height / 2f, 0f));
			PanWithMouse pan = Make<PanWithMouse>("pan");
			SpinWithMouse spin = Make<SpinWithMouse>("spin");
			UISprite sprite = Make<UISprite>("sprite");
			UIPopupList list = Make<UIPopupList>("list");
			list.items = new List<string> { "White", "Red" };
			EventDelegate.Add(list.onChange, sprite.gameObject.AddComponent<SetColorOnSelection>().SetSpriteBySelection);
			UIProgressBar bar = Make<UIProgressBar>("bar");
			UISliderColors colors = bar.gameObject.AddComponent<UISliderColors>();
			colors.sprite = Make<UISprite>("barSprite");
			Tutorial5 tutorial = bar.gameObject.AddComponent<Tutorial5>();
			TweenScale tween = TweenScale.Begin(bar.gameObject, 1f, Vector3.one);
			EventDelegate.Add(bar.onChange, tutorial.SetDurationToCurrentProgress);
			QualitySettings.SetQualityLevel(2);
			Make<ShaderQuality>("quality");
			Camera ui = Make<Camera>("uiCamera", c => c.orthographicSize = 1f);
			WindowAutoYaw window = Make<WindowAutoYaw>("window", w => { w.uiCamera = ui; w.transform.position = new Vector3((float)Screen.width / Screen.height, 0f, 0f); });
			UILabel label = Make<UILabel>("label");
			Make<TestDesign>("design", d => d.label = label);
			MeshFromSprite mesh = Make<MeshFromSprite>("mesh");
			GameObject outline = new GameObject("outline");
			outline.transform.parent = mesh.transform;
			outline.AddComponent<SpriteRenderer>();
			outline.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(1, 1), new Vector2(0, 1) };
			Player.Run(1f);
			UICamera.currentTouch = new UICamera.MouseOrTouch();
			spin.SendMessage("OnDrag", new Vector2(20f, 0f));
			list.value = "Red";
			bar.value = 0.75f;
			Player.Step();
			Assert.InRange(pan.transform.localEulerAngles.y, 1f, 5.01f);
			Assert.InRange(Signed(spin.transform.localEulerAngles.y), -10.1f, -9.9f);
			Assert.Equal(Color.red, sprite.color);
			Assert.Equal(Color.Lerp(Color.yellow, Color.green, 0.5f), colors.sprite.color);
			Assert.Equal(Mathf.Lerp(2f, 0.5f, 0.75f), tween.duration, 3);
			Assert.Equal(300, Shader.globalMaximumLOD);
			Assert.Equal(20f, window.transform.localEulerAngles.y, 2);
			Assert.Equal(Mathf.Sin(Time.realtimeSinceStartup) * 5f, label.deformationStyleValue, 3);
			Assert.Equal(4, mesh.GetMeshFilter().sharedMesh.vertices.Length);
			Assert.Equal(6, mesh.GetMeshFilter().sharedMesh.triangles.Length);
		}
		finally
		{
			Player.Reset();
		}
	}
}
