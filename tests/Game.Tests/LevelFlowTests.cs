// The level flow (HUD, mission, win, lose, pause, boosters), from the start.
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelFlowTests
{
	static LevelConfig Level(int index)
	{
		// Looks a level up by its Index among all loaded configs; First throws if no level has
		// that index.
		return LevelConfig.LoadAll().First(l => l.Index == index);
	}

	static T Shown<T>() where T : IngamePopup
	{
		// Only active instances count, so a popup that exists but is hidden gives null.
		return Object.FindObjectsOfType<T>().FirstOrDefault(p => p.IsActive());
	}

	/// <summary>From the menu through the map into the level; the mission popup shows, then closes by itself.</summary>
	static GameLogic Open(TestGame game, int index, bool closeMission = true)
	{
		TestGame.OpenLevel(index);
		// Rubies are added up front so tests that buy with rubies, such as a booster bought at
		// full price, don't run short.
		Wealth.Add(WealthType.RUBIES, 100, TransactionType.BonusIncome);
		Assert.True(game.RunUntil(() => Shown<MissionPopup>() != null, 10f));
		// Pass false to keep the mission popup up for tests that inspect it.
		if (closeMission)
		{
			Assert.True(game.RunUntil(() => !IngamePopup.PopupsShown(), 10f));
		}
		return The.gameLogic;
	}

	static void RunOut(GameLogic logic)
	{
		// Sets the moves used to the limit, so the level's next check sees no moves left;
		// MoveLimit is cast to int.
		logic.moves = (int)logic.MoveLimit;
	}

	[Fact]
	public void ALevelOpensWithItsMissionPopup()
	{
		using (TestGame game = new TestGame(false))
		{
			Open(game, 1, false);
			MissionPopup mission = Shown<MissionPopup>();
			// The mission popup shows the level's short target text, then closes by itself without
			// a tap.
			Assert.Equal(Level(1).GetShortTargetText(), mission.text.text);
			Assert.True(game.RunUntil(() => !IngamePopup.PopupsShown(), 10f));
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void AClearLevelsMissionCountsItsJelliesChocolatesOrCakes()
	{
		using (TestGame game = new TestGame(false))
		{
			GameLogic logic = Open(game, 2, false);
			Assert.Equal("Clear 22 jellies", Shown<MissionPopup>().text.text);
			// Level 2 counts 22 jellies, static and moving together.
			Assert.Equal(22, logic.TotalNoOfJellies + logic.TotalNoOfMovingJellies);
			Assert.Equal("Clear 3 chocolates", Level(3).GetShortTargetText());
			// The count is not pluralized by number, so one cake reads "1 cakes".
			Assert.Equal("Clear 1 cakes", Level(5).GetShortTargetText());
		}
	}

	[Fact]
	public void TheHudShowsMovesScoreAndStarsAsTheyChange()
	{
		using (TestGame game = new TestGame(false))
		{
			GameLogic logic = Open(game, 1);
			MovesPanel moves = Object.FindObjectOfType<MovesPanel>();
			// Level 1 starts with 20 moves and is a moves level, so it has no time panel.
			Assert.Equal("20", moves.leftMoves.text);
			Assert.Null(Object.FindObjectOfType<TimePanel>());
			logic.AddMoves(3);
			// The moves label updates after a step: 20 + 3 = 23.
			Player.Step();
			Assert.Equal("23", moves.leftMoves.text);
			// Adding exactly TargetScore earns the first star but not the second; an earned star
			// turns white.
			logic.AddScoreNoMult(Level(1).TargetScore, null, ColorKind.Random);
			Player.Run(1f);
			ScorePanel score = Object.FindObjectOfType<ScorePanel>();
			Assert.Equal(((int)logic.score).ToString(), score.score.text);
			Assert.Contains(Level(1), ProgressLogic.gotStar1);
			Assert.DoesNotContain(Level(1), ProgressLogic.gotStar2);
			Assert.Equal(Color.white, score.star1.color);
			Assert.NotEqual(Color.white, score.star2.color);
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void ATimeLevelShowsTheTimeLeft()
	{
		using (TestGame game = new TestGame(false))
		{
			Open(game, 6);
			Assert.NotNull(Object.FindObjectOfType<TimePanel>());
			Assert.Null(Object.FindObjectOfType<MovesPanel>());
			// On a time level the score panel shows the time left as minutes:seconds, and after 5
			// seconds it reads 1:2 and one digit.
			Player.Run(5f);
			string shown = Object.FindObjectOfType<ScorePanel>().score.text;
			Assert.Matches(@"^1:2\d$", shown);
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void ReachingTheTargetWinsKeepsTheScoreAndNextLevelWorks()
	{
		using (TestGame game = new TestGame(false))
		{
			GameLogic logic = Open(game, 1);
			int lives = Wealth.Get(WealthType.LIVES);
			// TargetScore2 + 10 earns two stars; the saved score is that exact value, and a win
			// costs no life.
			logic.AddScoreNoMult(Level(1).TargetScore2 + 10, null, ColorKind.Random);
			RunOut(logic);
			Assert.True(game.RunUntil(() => Shown<WinLevelPopup>() != null, 5f));
			WinLevelPopup win = Shown<WinLevelPopup>();
			Assert.Equal(Level(1).TargetScore2 + 10, ProgressLogic.GetLevelScores(Campaign.FirstCampaign, 1));
			Assert.Equal(2, ProgressLogic.GetStars(Level(1)));
			Assert.Equal(lives, Wealth.Get(WealthType.LIVES));
			// Three seconds let the win popup's stars and score animate in; the third, unearned
			// star stays partly transparent.
			Player.Run(3f);
			Assert.Equal(((int)logic.score).ToString(), win.starsWidget.scoreLabel.text);
			Assert.Equal(Color.white, win.starsWidget.star2.color);
			Assert.True(win.starsWidget.star3.color.a < 1f);
			GameStart.Tap(win.NextButton.gameObject);
			// Next builds a new GameLogic for level 2, so the wait is for a different logic
			// object.
			Assert.True(game.RunUntil(() => The.gameLogic != null && The.gameLogic != logic, 5f));
			Assert.Equal(2, The.level.Index);
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void AFinishedLevelSendsItsStatisticWithItsStars()
	{
		using (TestGame game = new TestGame())
		{
			GameLogic logic = Open(game, 1);
			logic.AddScoreNoMult(Level(1).TargetScore2, null, ColorKind.Random);
			RunOut(logic);
			// The statistic records 2 stars, a raw path ending in the level and "win2", and
			// wasCompleted false for a level won for the first time.
			Assert.True(game.RunUntil(() => game.Start.Server.Statistics.Any(s => (string)s["_t"] == "LevelStat" && (int)s["stars"] == 2
				&& ((string)s["raw"]).EndsWith("/Level1_1/win2") && !(bool)s["wasCompleted"]), 5f));
		}
	}

	[Fact]
	public void ReplayAfterAWinPlaysTheSameLevel()
	{
		using (TestGame game = new TestGame(false))
		{
			GameLogic logic = Open(game, 7);
			logic.AddScoreNoMult(Level(7).TargetScore, null, ColorKind.Random);
			RunOut(logic);
			Assert.True(game.RunUntil(() => Shown<WinLevelPopup>() != null, 5f));
			Player.Step();
			GameStart.Tap(Shown<WinLevelPopup>().PlayButton.gameObject);
			Assert.True(game.RunUntil(() => The.gameLogic != null && The.gameLogic != logic, 5f));
			Assert.Equal(7, The.level.Index);
			// Replay reloads level 7 as a new logic whose score starts at 0.
			Assert.Equal(0, (int)The.gameLogic.score);
		}
	}

	[Fact]
	public void RunningOutOfMovesLosesALifeThenShowsTheLosePopup()
	{
		using (TestGame game = new TestGame(false))
		{
			GameLogic logic = Open(game, 2);
			int lives = Wealth.Get(WealthType.LIVES);
			RunOut(logic);
			// A life is taken when the life-lost popup shows, before the lose popup follows.
			Assert.True(game.RunUntil(() => Shown<LiveLostPopup>() != null, 5f));
			Assert.Equal(lives - 1, Wealth.Get(WealthType.LIVES));
			Assert.True(game.RunUntil(() => Shown<LoseLevelPopup>() != null, 10f));
			Player.Step();
			LoseLevelPopup lose = Shown<LoseLevelPopup>();
			Assert.Equal(Level(2).GetLostTargetText(LostCondition.MovesOut), lose.failedMissionLabel.text);
			GameStart.Tap(lose.PlayButton.gameObject);
			Assert.True(game.RunUntil(() => The.gameLogic != null && The.gameLogic != logic, 5f));
			Assert.Equal(2, The.level.Index);
		}
	}

	[Fact]
	public void WithoutLivesReplayOffersLivesInsteadOfTheLevel()
	{
		using (TestGame game = new TestGame(false))
		{
			GameLogic logic = Open(game, 3);
			// Consumes all lives but one; losing the level then takes the last, leaving 0.
			Wealth.Consume(WealthType.LIVES, Wealth.Get(WealthType.LIVES) - 1, TransactionType.ConvertRubies);
			RunOut(logic);
			Assert.True(game.RunUntil(() => Shown<LoseLevelPopup>() != null, 10f));
			Assert.Equal(0, Wealth.Get(WealthType.LIVES));
			Player.Step();
			GameStart.Tap(Shown<LoseLevelPopup>().PlayButton.gameObject);
			// With no lives, replay opens either life popup instead of restarting, so the same
			// GameLogic stays in place.
			Assert.True(game.RunUntil(() => Shown<LifePopup>() != null || Shown<LifeAndPremiumPopup>() != null, 2f));
			Player.Run(1f);
			Assert.Same(logic, The.gameLogic);
		}
	}

	[Fact]
	public void RunningOutOfTimeLoses()
	{
		using (TestGame game = new TestGame(false))
		{
			GameLogic logic = Open(game, 6);
			// One second of time is left, so the level runs out within the 5 second wait.
			logic.timeSpent = Level(6).TimeLimit - 1;
			Assert.True(game.RunUntil(() => Shown<LiveLostPopup>() != null, 5f));
			Assert.True(logic.GetTimeLeft() <= 0);
			Assert.Equal(Localization.Get("TimeOut"), Shown<LiveLostPopup>().loseTextLabel.text);
		}
	}

	[Fact]
	public void AScoreLevelOutOfMovesBelowTheFirstStarLoses()
	{
		using (TestGame game = new TestGame(false))
		{
			GameLogic logic = Open(game, 1);
			// One point below the first star's target, with no moves left, is a loss, not a win.
			logic.AddScoreNoMult(Level(1).TargetScore - 1, null, ColorKind.Random);
			RunOut(logic);
			Assert.True(game.RunUntil(() => Shown<LiveLostPopup>() != null, 5f));
			Assert.Null(Shown<WinLevelPopup>());
		}
	}

	[Fact]
	public void ClearingEveryJellyWinsWithMovesLeft()
	{
		using (TestGame game = new TestGame(false))
		{
			GameLogic logic = Open(game, 2);
			Assert.True(logic.TotalNoOfJellies > 0);
			// Zeroing both jelly counts wins at once, even with moves left.
			logic.TotalNoOfJellies = 0;
			logic.TotalNoOfMovingJellies = 0;
			Assert.True(game.RunUntil(() => Shown<WinLevelPopup>() != null, 5f));
		}
	}

	[Fact]
	public void PauseOffersRestartAndQuitWhichClosesTheTutorialAndNamesTheLevelLost()
	{
		using (TestGame game = new TestGame(false))
		{
			GameLogic logic = Open(game, 1);
			int lives = Wealth.Get(WealthType.LIVES);
			GameStart.Tap(TestGame.Find("GameLogic/pauseButton"));
			Assert.True(game.RunUntil(() => Shown<LevelPausePopup>() != null, 2f));
			GameStart.Tap(Shown<LevelPausePopup>().transform.Find("restartButton").gameObject);
			Assert.True(game.RunUntil(() => The.gameLogic != null && The.gameLogic != logic, 10f));
			// Restarting from pause costs a life.
			Assert.Equal(lives - 1, Wealth.Get(WealthType.LIVES));
			// Left as soon as the guided step's screen shows, before it slides in.
			Assert.True(game.RunUntil(() => !IngamePopup.PopupsShown() && Object.FindObjectOfType<TutorialScreen>() != null, 10f));

			GameStart.Tap(TestGame.Find("GameLogic/pauseButton"));
			Assert.True(game.RunUntil(() => Shown<LevelPausePopup>() != null, 2f));
			GameStart.Tap(Shown<LevelPausePopup>().transform.Find("toMenuButton").gameObject);
			// Quitting to the menu shows the lose popup named after the level and removes the
			// guided step's screen; going on to the map costs a second life, lives - 2 in all.
			Assert.True(game.RunUntil(() => Shown<LoseLevelPopup>() != null, 10f));
			Player.Step();
			Assert.Null(Object.FindObjectOfType<TutorialScreen>());
			Assert.Equal("Level 1 failed", Shown<LoseLevelPopup>().levelLabel.text);
			GameStart.Tap(Shown<LoseLevelPopup>().ToMapButton.gameObject);
			Assert.True(game.RunUntil(() => Application.loadedLevelName == "Map", 5f));
			Assert.Equal(lives - 2, Wealth.Get(WealthType.LIVES));
		}
	}

	[Fact]
	public void LeavingWhileTheMissionPopupShowsBringsNoTutorialScreenAfterIt()
	{
		using (TestGame game = new TestGame(false))
		{
			Open(game, 1, false);
			GameStart.Tap(TestGame.Find("GameLogic/pauseButton"));
			Assert.True(game.RunUntil(() => Shown<LevelPausePopup>() != null, 2f));
			GameStart.Tap(Shown<LevelPausePopup>().transform.Find("toMenuButton").gameObject);
			Assert.True(game.RunUntil(() => Shown<LoseLevelPopup>() != null, 10f));
			// RunUntil returns false here: for 12 seconds no tutorial screen appears after leaving
			// during the mission popup.
			Assert.False(game.RunUntil(() => Object.FindObjectOfType<TutorialScreen>() != null, 12f));
		}
	}

	[Fact]
	public void ABoosterIsUsedFromItsPopup()
	{
		using (TestGame game = new TestGame(false))
		{
			GameLogic logic = Open(game, 1);
			// With boosters owned, tapping the moves panel opens the use popup; using one adds 5
			// moves, 20 + 5 = 25, and leaves 2 - 1 = 1.
			GlobalLogic.AddBoosterCount(SpellKind.AddMoves, 2);
			GameStart.Tap(Object.FindObjectOfType<MovesPanel>().gameObject);
			Assert.True(game.RunUntil(() => Shown<SpellPopup>() != null, 2f));
			Assert.Equal("Gives 5 more moves", Shown<SpellPopup>().spellDescr.text);
			GameStart.Tap(Shown<SpellPopup>().spellUseButton.gameObject);
			Assert.Equal(25, (int)logic.MoveLimit);
			Assert.Equal(1, GlobalLogic.GetBoosterCount(SpellKind.AddMoves));
		}
	}

	[Fact]
	public void WithNoBoosterLeftItIsBoughtWithRubies()
	{
		using (TestGame game = new TestGame(false))
		{
			GameLogic logic = Open(game, 1);
			// Adds the negative of the current count to bring it to 0, so the buy popup opens
			// instead.
			GlobalLogic.AddBoosterCount(SpellKind.AddMoves, -GlobalLogic.GetBoosterCount(SpellKind.AddMoves));
			int rubies = Wealth.Get(WealthType.RUBIES);
			GameStart.Tap(Object.FindObjectOfType<MovesPanel>().gameObject);
			Assert.True(game.RunUntil(() => Shown<BuySpellPopup>() != null, 2f));
			Assert.Equal("Gives 5 more moves", Shown<BuySpellPopup>().spellDescr.text);
			GameStart.Tap(Shown<BuySpellPopup>().transform.Find("buyButton").gameObject);
			// Buying charges the booster's ruby price and uses it at once: the moves rise to 25
			// and the count stays 0.
			Assert.Equal(rubies - RubySetup.GetBoosterPrice(SpellKind.AddMoves), Wealth.Get(WealthType.RUBIES));
			Assert.Equal(25, (int)logic.MoveLimit);
			Assert.Equal(0, GlobalLogic.GetBoosterCount(SpellKind.AddMoves));
		}
	}

	[Fact]
	public void WithMusicOffNoTrackStartsAndTurningItOnResumesTheTrack()
	{
		using (TestGame game = new TestGame(false))
		{
			Assert.True(game.RunUntil(() => TestGame.Find("options/optionsButton") != null, 15f));
			var logged = new System.Collections.Generic.List<string>();
			// Every log message is captured until the callback is removed; only lines starting
			// with "Music" are compared.
			Application.RegisterLogCallback((condition, trace, type) => logged.Add(condition));
			// The music button is tapped three times (off, on, off), then play and the campaigns
			// button; the last expected line shows that with music off the final screen's track is
			// not started.
			foreach (string path in new[] { "options/optionsButton", "options/optionsPanel/musicToggleButton", "options/optionsPanel/musicToggleButton",
				"options/optionsPanel/musicToggleButton", "MainMenuLogic/mainMenuButton/playButton", "UI Root/campaignsButton" })
			{
				Assert.True(game.RunUntil(() => TestGame.Find(path) != null, 10f));
				GameStart.Tap(TestGame.Find(path));
				Player.Run(1f);
			}
			Application.RegisterLogCallback(null);
			Assert.Equal(new[] { "Music stopped: MainMenu", "Music resumed: MainMenu", "Music stopped: MainMenu", "Music off: FinalScreen not started" },
				logged.Where(l => l.StartsWith("Music")).SkipWhile(l => l.StartsWith("Music: MainMenu")));
		}
	}

	[Fact]
	public void AfterTheLastLevelTheGameIsCompleted()
	{
		using (TestGame game = new TestGame(false))
		{
			Open(game, 7);
			// Level 7 is the last, so asking for the next level shows the completed-game popup.
			ScenesLogic.NextLevel();
			Assert.True(game.RunUntil(() => Shown<CompletedGamePopup>() != null, 2f));
		}
	}

	[Fact]
	public void ABurnsScoreFloatsUpAddingUpByColour()
	{
		using (TestGame game = new TestGame(false))
		{
			GameLogic logic = Open(game, 1);
			Assert.True(game.RunUntil(() => logic.IsReady(), 10f));
			// Finds two normal candies of one colour on the grid; at least one colour must have
			// two of them.
			CandyObject[] two = logic.cells.Cast<Cell>().Select(c => c.candy).OfType<NormalCandy>().GroupBy(c => c.GetColor()).First(g => g.Count() > 1).Take(2).ToArray();
			int score = logic.score;
			foreach (CandyObject candy in two)
			{
				// Both burns share one combo id, so their scores add into a single floating text:
				// 2 × normalCandyKill.
				candy.BurnCoroutine(true, false, logic.GenerateComboId());
			}
			Player.Step();
			TextAnimation text = Object.FindObjectsOfType<TextAnimation>().Single();
			Assert.Equal("+" + 2 * ScoresSetup.normalCandyKill, text.textNgui.text);
			Assert.Equal(score + 2 * ScoresSetup.normalCandyKill, (int)logic.score);
			Player.Run(2f);
			// After two seconds the floating text has destroyed itself.
			Assert.True(text == null);
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void AGuidedStepShowsItsHintScreenUntilItsMove()
	{
		using (TestGame game = new TestGame(false))
		{
			GameLogic logic = Open(game, 1);
			Assert.True(game.RunUntil(() => Object.FindObjectOfType<TutorialScreenCod>() != null, 2f));
			TutorialScreenCod screen = Object.FindObjectOfType<TutorialScreenCod>();
			// The guided step on level 1 shows the horizontal match hint, not the vertical one.
			Assert.True(screen.Match3Horizontal.activeSelf);
			Assert.False(screen.Match3Vertical.activeSelf);
			Player.Run(1f);
			Assert.True(game.RunUntil(() => logic.IsReady(), 10f));
			// Tries each candy with its right and lower neighbour until one swap succeeds; that
			// move ends the guided step, clearing tutorialStep and removing the hint screen.
			Assert.Contains(logic.cells.Cast<Cell>(), c => c.candy != null && new[] { logic.GetCell(c.column + 1, c.row), logic.GetCell(c.column, c.row + 1) }.Any(n => n != null && logic.Swap(c.candy, n.candy)));
			Assert.Null(logic.tutorialStep);
			Assert.True(game.RunUntil(() => screen == null, 2f));
			Assert.Empty(Player.Exceptions);
		}
	}
}
