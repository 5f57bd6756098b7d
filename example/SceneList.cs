// The scenes as the engine's build settings list them (in the order of the game's Scenes enum), with
// what their editor settings add to the objects that the engine makes from their component types.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class SceneList
{
	public static void Register()
	{
		// The UI library's own references (anchors, scroll views) are found at run time, not filled.
		Player.FillFieldsOf = t => t.Assembly != typeof(UnityEngine.Object).Assembly && !t.Name.StartsWith("UI") && !t.Name.StartsWith("Tween");
		Player.Register<LevelConfig>(() => LevelConfig.LoadAll());
		Player.RegisterScene(Scenes.Loader.ToString(), typeof(LoaderSelector), typeof(QualityUpdater));
		Player.RegisterScene(Scenes.Main.ToString(), ComposeMain, typeof(MainMenuLogic), typeof(LogoScene), typeof(ZoomaPreloadScreen), typeof(CustomLocalization), typeof(LanguageSelectorSmall));
		Player.RegisterScene(Scenes.Map.ToString(), ComposeMap, typeof(WorldMapLogic), typeof(CustomLocalization), typeof(LanguageSelectorSmall));
		Player.RegisterScene(Scenes.Game.ToString(), ComposeGame, typeof(GameLogic), typeof(ScorePanel), typeof(MovesPanel), typeof(TimePanel), typeof(TimeMovesPanel), typeof(CustomLocalization), typeof(LanguageSelectorSmall));
		Player.RegisterScene(Scenes.Editor.ToString(), roots => BoardScene.Compose(roots[0]), typeof(LevelEditor));
		Player.RegisterScene(Scenes.PopupsTest.ToString(), ComposePopupsTest, typeof(PopupsTest));
		SamplesScene.Register();
	}

	static void ComposeMain(List<GameObject> roots)
	{
		MainMenuLogic menu = roots[0].GetComponent<MainMenuLogic>();
		menu.gameObject.AddComponent<ScreenManager>();
		menu.mainMenuButton.gameObject.AddComponent<LoginButtons>();
		Button(menu.mainMenuButton.playButton, menu.mainMenuButton.PlayGame);
		Button(menu.mainMenuButton.levelEditorButton, menu.mainMenuButton.OpenLevelEditor);
		// The fade tweens and hides its parent: a parent of its own.
		GameObject fade = new GameObject("fade");
		fade.transform.SetParent(menu.mainMenuButton.transform, false);
		menu.mainMenuButton.blackFade.transform.SetParent(fade.transform, false);
		Button(NewButton(menu.gameObject, "uidButton"), menu.ShowMyUIDPopup);
		ComposePrefabs(menu.prefabConfig);
		Counters(menu.gameObject);
		OptionsScene.ComposeMain(roots);
		FriendsScene.ComposeMain(roots);

		LogoScene logo = roots[1].GetComponent<LogoScene>();
		logo.gameObject.AddComponent<ScreenManager>();

		roots[2].AddComponent<UIPanel>();
	}

	/// <summary>The bench's template button has a label and takes taps; its dev level is unset (the bench makes one); its popup prefabs are composed as the menu's.</summary>
	static void ComposePopupsTest(List<GameObject> roots)
	{
		PopupsTest bench = roots[0].GetComponent<PopupsTest>();
		bench.devLevel = null;
		GameObject label = new GameObject("Label");
		label.transform.SetParent(bench.button.transform, false);
		label.AddComponent<UILabel>();
		bench.button.gameObject.AddComponent<BoxCollider>();
		ComposePrefabs(bench.prefabConfig);
	}

	/// <summary>The popup prefabs of a scene (the menu's, the map's and the popup bench's): add each popup's composition here.</summary>
	static void ComposePrefabs(List<PrefabConfig> configs)
	{
		ComposeLevelPopups(configs);
		ComposePopups(configs);
		ComposeLevelEditorPopup(configs);
		foreach (BuyScreenNew shop in configs.SelectMany(c => c.popups).OfType<BuyScreenNew>())
		{
			shop.ButtonPrefab.transform.SetParent(shop.MainPanel.transform, false);
			// The pack is a button (its currency icon's state follows it).
			shop.ButtonPrefab.gameObject.AddComponent<UIButton>();
		}
		foreach (BuyGoldBigScreenNew gold in configs.SelectMany(c => c.popups).OfType<BuyGoldBigScreenNew>())
		{
			for (int i = 0; i < RubySetup.GoldExchangeRates.Count; i++)
			{
				gold.buyGold.Add(Pack(gold, "BuyGoldButton", i).AddComponent<BuyGoldButton>());
			}
		}
		foreach (BuyStarsScreenPopup stars in configs.SelectMany(c => c.popups).OfType<BuyStarsScreenPopup>())
		{
			for (int i = 0; i < RubySetup.StarsExchangeRates.Count; i++)
			{
				stars.buyGold.Add(Pack(stars, "BuyStarsButton", i));
			}
		}
		foreach (CampaignSelectionScreen screen in configs.SelectMany(c => c.popups).OfType<CampaignSelectionScreen>())
		{
			CampaignSelectionButton[] buttons = { screen.campaign1, screen.campaign2, screen.campaign3, screen.campaign4 };
			for (int i = 0; i < buttons.Length; i++)
			{
				CampaignSelectionButton button = buttons[i];
				button.campaign = Campaign.FirstCampaign + i;
				Button(button.gameObject.AddComponent<UIButton>(), button.StartCampaign);
			}
		}
		foreach (GiftCardPopup card in configs.SelectMany(c => c.popups).OfType<GiftCardPopup>())
		{
			Message(NewButton(card.gameObject, "activateButton"), "ActivateGiftCard");
		}
		// The lives popups' counter: the lives and the next life's time; its connection error button shows only while that time is unknown.
		foreach (IngamePopup popup in configs.SelectMany(c => c.popups).Where(p => p is LifePopup || p is LifeAndPremiumPopup))
		{
			ResourcesListenerSmall lives = popup is LifePopup life ? life.LivesListener : ((LifeAndPremiumPopup)popup).LivesListener;
			lives.ListenerResourceType = ResourceType.Life;
			lives.labelCountdown.gameObject.AddComponent<UILabel>();
			lives.labelTimer = lives.labelCountdown.transform;
			lives.errorButton.gameObject.SetActive(false);
		}
	}

	/// <summary>A pack's button (one an exchange rate), a panel with its amount, bonus and price labels.</summary>
	static GameObject Pack(IngamePopup popup, string name, int i)
	{
		GameObject go = new GameObject(name + i);
		go.transform.SetParent(popup.transform, false);
		go.transform.localPosition = new Vector3(-300 + 300 * i, 0, 0);
		go.AddComponent<UIPanel>();
		go.AddComponent<BoxCollider>();
		NewChild<UILabel>(go, "Money");
		NewChild<UILabel>(NewChild<UISprite>(go, "BonusButton").gameObject, "BonusLabel");
		NewChild<UILabel>(NewChild<UISprite>(go, "PriceButton").gameObject, "ButtonLabel");
		return go;
	}

	/// <summary>The level's HUD: the score bar's fill, the panels take taps (boosters), a pause button; the board prefabs; the options.</summary>
	static void ComposeGame(List<GameObject> roots)
	{
		BoardScene.Compose(roots[0]);
		OptionsScene.ComposeOptions(roots);
		ScorePanel score = roots[1].GetComponent<ScorePanel>();
		score.progressBarReal.foregroundWidget = NewChild<UISprite>(score.progressBarReal.gameObject, "foreground");
		score.progressBarReal.foregroundWidget.width = score.MaxWidth;
		// The moves and time panels.
		for (int i = 2; i < 5; i++)
		{
			roots[i].AddComponent<BoxCollider>();
		}
		Button(NewButton(roots[0], "pauseButton"), () => LevelPausePopup.ShowPopup(The.level));
	}

	/// <summary>The level popups' editor-wired buttons, and an atlas for the stars.</summary>
	static void ComposeLevelPopups(List<PrefabConfig> configs)
	{
		UIAtlas atlas = (UIAtlas)Player.MakeObject(typeof(UIAtlas), true);
		foreach (PrefabConfig config in configs)
		{
			foreach (IngamePopup popup in config.popups)
			{
				foreach (StarsWidget stars in popup.GetComponentsInChildren<StarsWidget>(true))
				{
					stars.star1.atlas = stars.star2.atlas = stars.star3.atlas = atlas;
				}
				if (popup is LevelPausePopup)
				{
					Message(NewButton(popup.gameObject, "toMenuButton"), "ToMenu");
					Message(NewButton(popup.gameObject, "restartButton"), "RestartLevel");
				}
				else if (popup is SpellPopup spell)
				{
					Message(spell.spellUseButton, "CastBooster");
					Message(spell.spellBuyButton, "Buy");
				}
				else if (popup is BuySpellPopup)
				{
					Message(NewButton(popup.gameObject, "buyButton"), "Buy");
				}
				else if (popup is QuitMissionPopup)
				{
					Message(NewButton(popup.gameObject, "endGameButton"), "EndGame");
				}
			}
		}
	}

	/// <summary>The wealth counters along the top: lives (with the next life's timer), rubies, gold and stars; a tap opens their shop.</summary>
	public static void Counters(GameObject parent)
	{
		ResourceType[] types = { ResourceType.Life, ResourceType.Ruby, ResourceType.Gold, ResourceType.Star };
		for (int i = 0; i < types.Length; i++)
		{
			Counter(parent, types[i], new Vector3(-450 + 300 * i, 320, 0));
		}
	}

	/// <summary>A resource counter: its label, and a tap; the lives' one also shows the next life's timer.</summary>
	public static void Counter(GameObject parent, ResourceType type, Vector3 position)
	{
		GameObject go = new GameObject(type + "Counter");
		go.SetActive(false);
		go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = position;
		ResourcesListenerSmall counter = go.AddComponent<ResourcesListenerSmall>();
		counter.ListenerResourceType = type;
		counter.labelSmall = NewChild<UILabel>(go, "Label");
		counter.Button = go.AddComponent<BoxCollider>();
		if (type == ResourceType.Life)
		{
			counter.labelCountdown = NewChild<UILabel>(go, "Timer").gameObject.AddComponent<CountDown>();
			counter.labelTimer = counter.labelCountdown.transform;
		}
		go.SetActive(true);
	}

	public static T NewChild<T>(GameObject parent, string name) where T : Component
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go.AddComponent<T>();
	}

	/// <summary>A prefab button wired to a method of its popup (the wiring follows the popup's copies).</summary>
	public static UIButton Message(UIButton button, string method)
	{
		if (button.GetComponent<Collider>() == null)
		{
			button.gameObject.AddComponent<BoxCollider>();
		}
		UIButtonMessage message = button.gameObject.AddComponent<UIButtonMessage>();
		message.target = button.GetComponentInParent<IngamePopup>().gameObject;
		message.functionName = method;
		return button;
	}

	/// <summary>The world map: its art, a level button place for every level on a path upwards, the level button
	/// prefab (shown once its place is), and a HUD: the star counter, the campaign selection and the way back.</summary>
	static void ComposeMap(List<GameObject> roots)
	{
		WorldMapLogic world = roots[0].GetComponent<WorldMapLogic>();
		CampaignMapUnity map = world.CampaignsMap;
		map.mapScrollType = MapScrollType.Vertical;
		map.CreateLevels = null;
		map.levelButtonPrefab.gameObject.SetActive(false);
		map.levelButtonPrefab.gameObject.AddComponent<BoxCollider2D>();
		List<LevelConfig> levels = new List<LevelConfig>(LevelConfig.LoadAll());
		levels.Sort((a, b) => a.Campaign != b.Campaign ? a.Campaign - b.Campaign : a.Index - b.Index);
		for (int i = 0; i < levels.Count; i++)
		{
			GameObject place = new GameObject("Level");
			place.transform.SetParent(map.Levels.transform, false);
			place.transform.localPosition = new Vector3(2f * Mathf.Sin(i), 2f * i, 0);
			LevelButtonNewLoaderUnity loader = place.AddComponent<LevelButtonNewLoaderUnity>();
			loader.campaign = levels[i].Campaign;
			loader.levelIndex = levels[i].Index;
		}
		int height = 2 * levels.Count + 2;
		GameObject art = new GameObject("Background");
		art.transform.SetParent(map.Textures.transform, false);
		art.transform.localPosition = new Vector3(0, height / 2f - 2f, 0);
		art.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(8, height), new Rect(0, 0, 8, height), new Vector2(0.5f, 0.5f), 1f);

		GuiBase.CheckOrAddUIRoot();
		GameObject hud = GuiBase.GetUIRoot().gameObject;
		roots.Add(hud);
		GameObject stars = new GameObject("starCounter");
		stars.SetActive(false);
		stars.transform.SetParent(hud.transform, false);
		stars.transform.localPosition = new Vector3(-500, 300, 0);
		GameObject label = new GameObject("label");
		label.transform.SetParent(stars.transform, false);
		ResourcesListenerSmall counter = stars.AddComponent<ResourcesListenerSmall>();
		counter.labelSmall = label.AddComponent<UILabel>();
		counter.ListenerResourceType = ResourceType.Star;
		counter.Button = stars.AddComponent<BoxCollider>();
		stars.SetActive(true);
		UIButton campaigns = NewButton(hud, "campaignsButton");
		campaigns.transform.localPosition = new Vector3(500, 300, 0);
		Button(campaigns, () => CampaignSelectionScreen.ShowPopup());
		UIButton menu = NewButton(hud, "menuButton");
		menu.transform.localPosition = new Vector3(500, -300, 0);
		Button(menu, ScenesLogic.LoadMenu);

		FriendsScene.ComposeMap(world, hud);
		OptionsScene.ComposeOptions(roots);
		ComposePrefabs(world.prefabConfig);
		UIAtlas atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
		atlas.transform.SetParent(world.transform, false);
		foreach (PrefabConfig config in world.prefabConfig)
		{
			foreach (IngamePopup popup in config.popups)
			{
				foreach (UISprite sprite in popup.GetComponentsInChildren<UISprite>(true))
				{
					sprite.atlas = sprite.atlas ?? atlas;
				}
			}
		}
	}

	/// <summary>Each popup prefab is a panel, and its buttons take taps.</summary>
	public static void ComposePopups(List<PrefabConfig> configs)
	{
		foreach (PrefabConfig config in configs)
		{
			foreach (IngamePopup popup in config.popups)
			{
				if (popup.GetComponent<UIPanel>() == null)
				{
					popup.gameObject.AddComponent<UIPanel>();
				}
				// A side panel's sprite is anchored to its popup.
				foreach (SidePanel side in popup.GetComponentsInChildren<SidePanel>(true))
				{
					side.panelSprite.SetAnchor(popup.gameObject);
				}
				// A focus target that is no button was unset in the prefab: the close button takes the focus.
				if (popup.AutoFocusButton != null && popup.AutoFocusButton.GetComponent<UIButton>() == null)
				{
					popup.AutoFocusButton = null;
				}
				OptionsScene.ComposePopup(popup);
				FriendsScene.ComposePopup(popup);
				foreach (UIButton button in popup.GetComponentsInChildren<UIButton>(true))
				{
					if (button.GetComponent<Collider>() == null)
					{
						button.gameObject.AddComponent<BoxCollider>();
					}
				}
			}
		}
	}

	/// <summary>The level editor popup's buttons: the editor, the unchecked and the checked levels.</summary>
	static void ComposeLevelEditorPopup(List<PrefabConfig> configs)
	{
		foreach (PrefabConfig config in configs)
		{
			foreach (IngamePopup popup in config.popups)
			{
				LevelEditorPopup editor = popup as LevelEditorPopup;
				if (editor != null)
				{
					Button(NewButton(editor.gameObject, "editorButton"), editor.LoadEditorButton);
					Button(NewButton(editor.gameObject, "uncheckedButton"), editor.LoadUnCheckedLevelButton);
					Button(NewButton(editor.gameObject, "checkedButton"), editor.LoadCheckedLevelButton);
				}
			}
		}
	}

	public static UIButton NewButton(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		go.AddComponent<UISprite>();
		return go.AddComponent<UIButton>();
	}

	public static void Button(UIButton button, EventDelegate.Callback onClick)
	{
		if (button.GetComponent<Collider>() == null)
		{
			button.gameObject.AddComponent<BoxCollider>();
		}
		EventDelegate.Add(button.onClick, onClick);
	}
}
