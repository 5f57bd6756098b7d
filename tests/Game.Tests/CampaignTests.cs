// Campaigns, the world map, progress and saves on this device, from the start.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

/// <summary>
/// Every test starts from the menu through Menu or from a data folder of its own through
/// StartAgain; both clear progress and campaign levels first, as these are static and outlive an
/// earlier TestGame.
/// </summary>
public class CampaignTests
{
	/// <summary>The start on a fresh data folder, with no progress loaded yet, up to the menu.</summary>
	static TestGame Menu()
	{
		// Fresh must come before the game is created, so the start loads progress and levels
		// itself.
		Fresh();
		TestGame game = new TestGame();
		Assert.True(game.RunUntil(MenuShown, 15f));
		return game;
	}

	static bool MenuShown()
	{
		return TestGame.Find("MainMenuLogic/mainMenuButton/playButton") != null;
	}

	/// <summary>No progress or wealth loaded, and the campaigns refilled with this start's levels.</summary>
	static void Fresh()
	{
		The.progress = null;
		AllLevels.levelsFilled = false;
		foreach (CampaignConfig config in CampaignSetup.Campaigns.Values)
		{
			// The campaign objects stay; only their level lists are emptied.
			config.Levels.Clear();
		}
	}

	static void StartAgain(string dir)
	{
		Fresh();
		// The data folder is dir; the menu is awaited for up to 450 single steps with no assert,
		// so a start that never reaches it lets the test go on.
		GameStart.Begin(dir, 1, "");
		for (int i = 0; i < 450 && !MenuShown(); i++)
		{
			Player.Step();
		}
	}

	static void ToMap(TestGame game)
	{
		GameStart.Tap(TestGame.Find("MainMenuLogic/mainMenuButton/playButton"));
		Assert.True(game.RunUntil(() => Application.loadedLevelName == "Map" && Object.FindObjectOfType<WorldMapLogic>() != null, 10f));
		Player.Run(0.5f);
	}

	static LevelButtonNewUnity[] Buttons()
	{
		// Sorted by levelIndex, so index 0 is level 1 whatever order the map lists them in.
		return CampaignMapUnity.GetInstance().GetLevelButtonList().OrderBy(b => b.levelIndex).ToArray();
	}

	static LevelConfig Level(int index)
	{
		return CampaignConfig.GetCampaign(Campaign.FirstCampaign).GetLevelByIndex(index);
	}

	static void Win(int index, int stars)
	{
		// The result is exactly the score needed for that many stars; Win(1, 2) saves level 1 with
		// GetNeededScoreFor(2).
		ProgressLogic.SaveLevelResult(Level(index), Level(index).GetNeededScoreFor(stars));
	}

	[Fact]
	public void PlayOpensTheMapWithTheFirstLevelOpenAndTheRestLocked()
	{
		using (TestGame game = Menu())
		{
			ToMap(game);
			LevelButtonNewUnity[] buttons = Buttons();
			// One button per loaded level.
			Assert.Equal(LevelConfig.LoadAll().Count, buttons.Length);
			Assert.Equal("LevelMapCurrent", buttons[0].icon.spriteName);
			Assert.All(buttons.Skip(1), b => Assert.Equal("LevelMapLocked", b.icon.spriteName));
			Assert.Equal("1", buttons[0].label.text);
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void TheMapScrollsWithHomeAndEnd()
	{
		using (TestGame game = Menu())
		{
			ToMap(game);
			Player.PressKey(KeyCode.Home);
			Player.Step();
			float top = Camera.main.transform.position.y;
			Player.PressKey(KeyCode.End);
			Player.Step();
			float bottom = Camera.main.transform.position.y;
			// Home must put the camera more than one unit higher than End, and End leaves the
			// scroll under 0.01 on y.
			Assert.True(top > bottom + 1f);
			Assert.True(CampaignMapUnity.GetInstance().GetScrollPercent().y < 0.01f);
		}
	}

	[Fact]
	public void TappingTheOpenLevelShowsItsStartPopupWhosePlayLoadsIt()
	{
		using (TestGame game = Menu())
		{
			ToMap(game);
			// Buttons()[1] is level 2, still locked, so its tap opens no popup.
			GameStart.Tap(Buttons()[1].gameObject);
			Player.Run(0.5f);
			Assert.Null(Object.FindObjectOfType<DifficultySelectorPopup>());
			GameStart.Tap(Buttons()[0].gameObject);
			Player.Run(0.5f);
			DifficultySelectorPopup popup = Object.FindObjectOfType<DifficultySelectorPopup>();
			Assert.Same(Level(1), popup.currentLevel);
			GameStart.Tap(popup.PlayButton.gameObject);
			Assert.True(game.RunUntil(() => Application.loadedLevelName == "Game", 10f));
			// The level the popup named is the one loaded.
			Assert.Same(Level(1), The.level);
		}
	}

	/// <summary>With the map set to scroll to a tapped level, the scroll after a tap on the 1280x720 screen, wider than
	/// the vertical map, ends, and the next tap is taken.</summary>
	[Fact]
	public void WhenTheMapScrollsToATappedLevelTheScrollEndsAndTheNextTapIsTaken()
	{
		using (TestGame game = Menu())
		{
			ToMap(game);
			WorldMapLogic.GetInstance().scrollToLevelOnClick = true;
			GameStart.Tap(Buttons()[1].gameObject);
			// The first tap starts a scroll; two seconds later the second tap must still open the
			// popup.
			Player.Run(2f);
			GameStart.Tap(Buttons()[0].gameObject);
			Player.Run(2f);
			Assert.Same(Level(1), Object.FindObjectOfType<DifficultySelectorPopup>().currentLevel);
			Assert.Empty(Player.Exceptions);
		}
	}

	/// <summary>The lives popup shows the lives and the next life's time; without rubies its buy opens the shop with its packs, logging no error.</summary>
	[Fact]
	public void WithoutLivesPlayShowsTheLivesPopup()
	{
		using (TestGame game = Menu())
		{
			ToMap(game);
			// Consuming the whole current amount leaves 0 lives and 0 rubies.
			Wealth.Consume(WealthType.LIVES, Wealth.Get(WealthType.LIVES), TransactionType.LevelLost);
			Wealth.Consume(WealthType.RUBIES, Wealth.Get(WealthType.RUBIES), TransactionType.LevelLost);
			List<string> errors = new List<string>();
			// Only Error messages are collected; the callback is cleared again before the list is
			// checked.
			Application.RegisterLogCallback((condition, trace, type) =>
			{
				if (type == LogType.Error)
				{
					errors.Add(condition);
				}
			});
			GameStart.Tap(Buttons()[0].gameObject);
			Player.Run(0.5f);
			GameStart.Tap(Object.FindObjectOfType<DifficultySelectorPopup>().PlayButton.gameObject);
			Player.Run(1f);
			Assert.Equal("Map", Application.loadedLevelName);
			// Either popup type may open; the cast lets ?? take the life popup, or else the life
			// and premium one.
			IngamePopup popup = (IngamePopup)Object.FindObjectOfType<LifePopup>() ?? Object.FindObjectOfType<LifeAndPremiumPopup>();
			ResourcesListenerSmall lives = popup.GetComponentInChildren<ResourcesListenerSmall>();
			Assert.Equal("0", lives.labelSmall.text);
			// A countdown such as 4:59 or 12:03: minutes, a colon and two digits of seconds.
			Assert.Matches(@"^\d+:\d\d$", lives.labelCountdown.GetComponent<UILabel>().text);
			Assert.False(lives.errorButton.gameObject.activeInHierarchy);
			// The buy button of whichever popup opened; without rubies it must lead to the shop.
			GameStart.Tap((popup is LifePopup life ? life.LiveButton : ((LifeAndPremiumPopup)popup).LiveButton).gameObject);
			Player.Run(1f);
			Application.RegisterLogCallback(null);
			Assert.NotEmpty(Object.FindObjectOfType<BuyScreenNew>().buyRubyButtonList);
			Assert.Empty(errors);
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void AfterAWinTheMapShowsItsStarsAndTheNextLevelOpen()
	{
		using (TestGame game = Menu())
		{
			ToMap(game);
			Win(1, 2);
			WorldMapLogic before = WorldMapLogic.GetInstance();
			ScenesLogic.QuitGame();
			// Quitting brings the map back as a new WorldMapLogic; comparing with before waits for
			// that new one, not the old.
			Assert.True(game.RunUntil(() => WorldMapLogic.GetInstance() != null && WorldMapLogic.GetInstance() != before, 10f));
			Player.Run(0.5f);
			LevelButtonNewUnity[] buttons = Buttons();
			Assert.Equal("LevelMapDone", buttons[0].icon.spriteName);
			// The 2 stars from Win(1, 2) show as the StarMap2 sprite.
			Assert.Equal("StarMap2", buttons[0].stars.spriteName);
			Assert.Equal("LevelMapCurrent", buttons[1].icon.spriteName);
			Assert.Equal("LevelMapLocked", buttons[2].icon.spriteName);
		}
	}

	[Fact]
	public void ProgressSurvivesARestart()
	{
		// A GUID in format N, 32 hex digits without hyphens, gives a folder name no other run
		// uses.
		string dir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		try
		{
			StartAgain(dir);
			Win(1, 3);
			// Quit ends the first start; the second start on the same folder must read the saved
			// result back.
			Player.Quit();
			StartAgain(dir);
			Assert.Equal(Level(1).GetNeededScoreFor(3), ProgressLogic.GetLevelScores(Campaign.FirstCampaign, 1));
			Assert.Equal(3, ProgressLogic.GetTotalStars());
		}
		finally
		{
			// Runs whether or not the asserts pass; Reset comes first, then the folder and
			// everything in it is deleted.
			Player.Reset();
			Directory.Delete(dir, true);
		}
	}

	[Fact]
	public void TheStarCounterShowsTheStarsAndLeadsToTheNextOpenLevel()
	{
		using (TestGame game = Menu())
		{
			ToMap(game);
			Win(1, 3);
			// Level 1 won again with 1 star keeps its 3, so the counter shows 3 + 1 for level 2 =
			// 4.
			Win(1, 1);
			Win(2, 1);
			Player.Run(1f);
			GameObject counter = TestGame.Find("UI Root/starCounter");
			Assert.Equal("4", counter.GetComponentInChildren<UILabel>().text);
			GameStart.Tap(counter);
			Player.Run(0.5f);
			// The tap leads to level 3, the first level not yet won.
			Assert.Same(Level(3), Object.FindObjectOfType<DifficultySelectorPopup>().currentLevel);
		}
	}

	[Fact]
	public void LevelsOpenOneAfterAnotherAndAWonCampaignUnlocksTheNext()
	{
		using (TestGame game = Menu())
		{
			Saves.CheckProgress();
			Assert.True(ProgressLogic.IsLevelUnlocked(Level(1)));
			Assert.False(ProgressLogic.IsLevelUnlocked(Level(2)));
			Assert.Equal(UnlockState.PreviousNotCompleted, ProgressLogic.GetCampaignUnlockState(Campaign.SecondCampaign));
			Assert.Equal(Campaign.FirstCampaign, ProgressLogic.GetMaxUnlockedCampaign());
			List<LevelConfig> levels = CampaignConfig.GetCampaign(Campaign.FirstCampaign).Levels;
			// All levels but the last are won with one star; the second campaign stays locked
			// until the last is won too.
			foreach (LevelConfig level in levels.Take(levels.Count - 1))
			{
				Win(level.Index, 1);
			}
			Assert.False(ProgressLogic.IsCampaignUnlocked(Campaign.SecondCampaign));
			// The largest Index is the last level, now the highest one open.
			Assert.Equal(levels.Max(l => l.Index), ProgressLogic.GetMaxUnlockedLevelAndCampaign().levelIndex);
			Win(levels.Max(l => l.Index), 1);
			Assert.True(ProgressLogic.IsCampaignUnlocked(Campaign.SecondCampaign));
			Assert.Equal(Campaign.SecondCampaign, ProgressLogic.GetMaxUnlockedCampaign());
			// The second campaign has no levels yet: it is never completed, so the third stays locked.
			Assert.Equal(UnlockState.PreviousNotCompleted, ProgressLogic.GetCampaignUnlockState(Campaign.ThirdCampaign));
			Assert.Equal(Campaign.FirstCampaign, ProgressLogic.GetMaxUnlockedLevelAndCampaign().campaign);
		}
	}

	[Fact]
	public void TheCampaignUnlockerCostsItsRubies()
	{
		using (TestGame game = Menu())
		{
			Saves.CheckProgress();
			int rubies = Wealth.Get(WealthType.RUBIES);
			// Buying at RubySetup.CampaignUnlockerPrice succeeds, takes exactly that many rubies
			// and adds one UnlockerRuby artifact.
			Assert.True(Wealth.BuyArtifactForRubies(RubySetup.CampaignUnlockerPrice, ArtifactKind.UnlockerRuby));
			Assert.Equal(rubies - RubySetup.CampaignUnlockerPrice, Wealth.Get(WealthType.RUBIES));
			Assert.Equal(ArtifactKind.UnlockerRuby, The.progress.Artifacts.Values.Single().ArtifactKind);
			// A price one above the current rubies fails and adds no second artifact.
			Assert.False(Wealth.BuyArtifactForRubies(Wealth.Get(WealthType.RUBIES) + 1, ArtifactKind.UnlockerRuby));
			Assert.Single(The.progress.Artifacts);
		}
	}

	[Fact]
	public void PickingAnUnlockedCampaignDisablesItsButtonReloadsTheMapAndTheScreenIsGone()
	{
		using (TestGame game = Menu())
		{
			ToMap(game);
			WorldMapLogic before = WorldMapLogic.GetInstance();
			GameStart.Tap(TestGame.Find("UI Root/campaignsButton"));
			Player.Run(0.5f);
			CampaignSelectionScreen screen = Object.FindObjectOfType<CampaignSelectionScreen>();
			// Campaign 2 is still locked on fresh progress, so its button is disabled.
			Assert.False(screen.campaign2.GetComponent<UIButton>().isEnabled);
			GameStart.Tap(screen.campaign1.gameObject);
			// The picked button is disabled at once, before the map reloads.
			Assert.False(screen.campaign1.GetComponent<UIButton>().isEnabled);
			Assert.True(game.RunUntil(() => WorldMapLogic.GetInstance() != null && WorldMapLogic.GetInstance() != before, 10f));
			Player.Run(1.5f);
			// After 1.5 seconds the selection screen must be gone from the new map.
			Assert.Null(Object.FindObjectOfType<CampaignSelectionScreen>());
			Assert.Empty(Player.Exceptions);
		}
	}
}
