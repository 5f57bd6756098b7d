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
		Player.RegisterScene(Scenes.Map.ToString(), ComposeMap, typeof(WorldMapLogic));
		Player.RegisterScene(Scenes.Game.ToString(), ComposeGame, typeof(GameLogic), typeof(ScorePanel), typeof(MovesPanel), typeof(TimePanel), typeof(TimeMovesPanel));
		Player.RegisterScene(Scenes.Editor.ToString(), typeof(LevelEditor));
		Player.RegisterScene(Scenes.PopupsTest.ToString(), ComposePopupsTest, typeof(PopupsTest));
	}

	static void ComposeMain(List<GameObject> roots)
	{
		MainMenuLogic menu = roots[0].GetComponent<MainMenuLogic>();
		menu.gameObject.AddComponent<ScreenManager>();
		menu.mainMenuButton.gameObject.AddComponent<LoginButtons>();
		Button(menu.mainMenuButton.playButton, menu.mainMenuButton.PlayGame);
		Button(menu.mainMenuButton.levelEditorButton, menu.mainMenuButton.OpenLevelEditor);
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
		label.transform.parent = bench.button.transform;
		label.AddComponent<UILabel>();
		bench.button.gameObject.AddComponent<BoxCollider>();
		ComposePrefabs(bench.prefabConfig);
	}

	/// <summary>The popup prefabs of a scene (the menu's and the popup bench's): add each popup's composition here.</summary>
	static void ComposePrefabs(List<PrefabConfig> configs)
	{
		ComposeLevelPopups(configs);
		ComposePopups(configs);
		ComposeLevelEditorPopup(configs);
		foreach (BuyScreenNew shop in configs.SelectMany(c => c.popups).OfType<BuyScreenNew>())
		{
			shop.ButtonPrefab.transform.SetParent(shop.MainPanel.transform, false);
		}
		foreach (BuyGoldBigScreenNew gold in configs.SelectMany(c => c.popups).OfType<BuyGoldBigScreenNew>())
		{
			GoldButtons(gold);
		}
	}

	/// <summary>The gold packs' buttons, one a gold exchange rate, each a panel with its gold, bonus and price labels.</summary>
	static void GoldButtons(BuyGoldBigScreenNew popup)
	{
		for (int i = 0; i < RubySetup.GoldExchangeRates.Count; i++)
		{
			GameObject go = new GameObject("BuyGoldButton" + i);
			go.transform.parent = popup.transform;
			go.transform.localPosition = new Vector3(-300 + 300 * i, 0, 0);
			go.AddComponent<UIPanel>();
			go.AddComponent<BoxCollider>();
			popup.buyGold.Add(go.AddComponent<BuyGoldButton>());
			NewChild<UILabel>(go, "Money");
			NewChild<UILabel>(NewChild<UISprite>(go, "BonusButton").gameObject, "BonusLabel");
			NewChild<UILabel>(NewChild<UISprite>(go, "PriceButton").gameObject, "ButtonLabel");
		}
	}

	/// <summary>The level's HUD: the score bar's fill, the panels take taps (boosters), a pause button; the board prefabs' hint screen (a picture a kind).</summary>
	static void ComposeGame(List<GameObject> roots)
	{
		roots[0].AddComponent<GamePrefabs>().tutorialScreen = (TutorialScreen)Player.MakeObject(typeof(TutorialScreenCod), true);
		ScorePanel score = roots[1].GetComponent<ScorePanel>();
		score.progressBarReal.foregroundWidget = NewChild<UISprite>(score.progressBarReal.gameObject, "foreground");
		score.progressBarReal.foregroundWidget.width = score.MaxWidth;
		for (int i = 2; i < roots.Count; i++)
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
		go.transform.parent = parent.transform;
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
		go.transform.parent = parent.transform;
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
			place.transform.parent = map.Levels.transform;
			place.transform.localPosition = new Vector3(2f * Mathf.Sin(i), 2f * i, 0);
			LevelButtonNewLoaderUnity loader = place.AddComponent<LevelButtonNewLoaderUnity>();
			loader.campaign = levels[i].Campaign;
			loader.levelIndex = levels[i].Index;
		}
		int height = 2 * levels.Count + 2;
		GameObject art = new GameObject("Background");
		art.transform.parent = map.Textures.transform;
		art.transform.localPosition = new Vector3(0, height / 2f - 2f, 0);
		art.AddComponent<SpriteRenderer>().sprite = Sprite.Create(new Texture2D(8, height), new Rect(0, 0, 8, height), new Vector2(0.5f, 0.5f), 1f);

		GuiBase.CheckOrAddUIRoot();
		GameObject hud = GuiBase.GetUIRoot().gameObject;
		roots.Add(hud);
		GameObject stars = new GameObject("starCounter");
		stars.SetActive(false);
		stars.transform.parent = hud.transform;
		stars.transform.localPosition = new Vector3(-500, 300, 0);
		GameObject label = new GameObject("label");
		label.transform.parent = stars.transform;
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
		ComposePopups(world.prefabConfig);
		UIAtlas atlas = new GameObject("Atlas").AddComponent<UIAtlas>();
		atlas.transform.parent = world.transform;
		foreach (PrefabConfig config in world.prefabConfig)
		{
			foreach (IngamePopup popup in config.popups)
			{
				foreach (UISprite sprite in popup.GetComponentsInChildren<UISprite>(true))
				{
					sprite.atlas = sprite.atlas ?? atlas;
				}
			}
			foreach (CampaignSelectionScreen screen in config.popups.FindAll(p => p is CampaignSelectionScreen))
			{
				CampaignSelectionButton[] buttons = { screen.campaign1, screen.campaign2, screen.campaign3, screen.campaign4 };
				for (int i = 0; i < buttons.Length; i++)
				{
					CampaignSelectionButton button = buttons[i];
					button.campaign = Campaign.FirstCampaign + i;
					Button(button.gameObject.AddComponent<UIButton>(), button.StartCampaign);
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
		go.transform.parent = parent.transform;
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
