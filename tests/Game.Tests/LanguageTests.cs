// Languages, quality, options, help, bonuses and the other popups, from the start.
using System;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class LanguageTests
{
	const string Picker = "UI Root/LanguagePickerPopup(Clone)/LanguageParentPanel/LangaugeButtonPrefab(Clone)";

	static TestGame StartMenu(bool withServer = false)
	{
		TestGame game = new TestGame(withServer);
		// The online clause only applies when withServer is set; without a server it
		// short-circuits to true, so only the options button has to appear within 15 seconds.
		Assert.True(game.RunUntil(() => TestGame.Find("options/optionsButton") != null && (!withServer || Integration.IsOnline()), 15f));
		// The predicate is never true, so this always runs the full second and lets the menu
		// settle before a test starts; its false result is ignored on purpose.
		game.RunUntil(() => false, 1f);
		return game;
	}

	static string PlayLabel()
	{
		// The play button's label is the visible sign of the current language: "Play" in English,
		// "Spelen" in Dutch, "Играть" in Russian.
		return TestGame.Find("MainMenuLogic/mainMenuButton/playButton/Label").GetComponent<UILabel>().text;
	}

	static void Tap(string path)
	{
		// Asserting first makes a wrong path fail with the path in the message instead of a null
		// reference inside GameStart.Tap.
		GameObject go = TestGame.Find(path);
		Assert.True(go != null, "no object at " + path);
		GameStart.Tap(go);
		// One second of play after each tap lets popups open or close before the next step looks
		// for them.
		Player.Run(1f);
	}

	static void PressKeys(params KeyCode[] keys)
	{
		// All keys are pressed before a single Step, so a combination such as Ctrl+PageDown is
		// seen in one frame rather than as separate presses.
		foreach (KeyCode key in keys)
		{
			Player.PressKey(key);
		}
		Player.Step();
	}

	static void Reload()
	{
		// Loading "Main" again reruns startup, which reads the saved prefs again; the language
		// tests use this to check what a fresh start picks.
		Application.LoadLevel("Main");
		Player.Run(1f);
	}

	[Fact]
	public void AFirstStartSpeaksTheMachinesLanguage()
	{
		// The start itself, on a German machine (the engine reads the machine's language once a process).
		string data = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		// Standard input and output are redirected so the test can send commands and read the dump
		// of the screen.
		var start = new System.Diagnostics.ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true };
		// A new temp data folder means no saved language exists, so the machine's language
		// decides; the server argument is given an empty value.
		foreach (string arg in new[] { System.IO.Path.Combine(AppContext.BaseDirectory, "example.dll"), "--data", data, "--seed", "1", "--server", "" })
		{
			start.ArgumentList.Add(arg);
		}
		// LC_ALL and LC_MESSAGES are removed because under POSIX locale rules they would override
		// LANG.
		start.Environment["LANG"] = "de_DE.UTF-8";
		start.Environment.Remove("LC_ALL");
		start.Environment.Remove("LC_MESSAGES");
		using (System.Diagnostics.Process game = System.Diagnostics.Process.Start(start))
		{
			// The script waits, dumps the screen and quits; closing input at the next line marks
			// the end of the commands.
			game.StandardInput.Write("wait 10\nshow\nquit\n");
			game.StandardInput.Close();
			// Output is read to the end before WaitForExit, so the child never blocks on a full
			// output pipe.
			string shown = game.StandardOutput.ReadToEnd();
			game.WaitForExit();
			Assert.Contains("playButton/Label [UILabel,UILocalize] text=\"Spielen\"", shown);
		}
		System.IO.Directory.Delete(data, true);
	}

	[Fact]
	public void TheSavedLanguageWinsAndOnlyAllowedLanguagesAreTaken()
	{
		using (StartMenu())
		{
			// The saved "Dutch" wins over the machine's language; audio stays English, so audio
			// language is chosen apart from text language.
			PlayerPrefs.SetString("Language", "Dutch");
			Reload();
			Assert.Equal(Language.Dutch, LanguageConfig.CurrentLanguage);
			Assert.Equal("Spelen", PlayLabel());
			Assert.Equal(Language.English, LanguageConfig.CurrentAudioLanguage);
			try
			{
				// AllowedLaunguages is shared static state, so the finally puts Dutch back for the
				// other tests; with Dutch disallowed, the same saved pref falls back to English.
				LanguageConfig.AllowedLaunguages.Remove(Language.Dutch);
				Reload();
				Assert.Equal(Language.English, LanguageConfig.CurrentLanguage);
			}
			finally
			{
				LanguageConfig.AllowedLaunguages.Add(Language.Dutch);
			}
		}
	}

	[Fact]
	public void TheOptionsLanguagePickerRelabelsTheScreenAndSwapsItsArt()
	{
		using (StartMenu())
		{
			Assert.Equal("Play", PlayLabel());
			Tap("options/optionsButton");
			Tap("options/optionsPanel/smallLanguageButton");
			// Choosing a button in the picker switches to Russian, which then changes the label,
			// the logo texture, the saved pref and the options icon.
			Tap(Picker + "#1");
			Assert.Equal("Играть", PlayLabel());
			Assert.Equal("logo-Russian", Object.FindObjectOfType<TextureByLanguage>().GetComponent<UITexture>().mainTexture.name);
			// Picking a language closes both the picker and the options panel, so the options are
			// opened again before their icon is read.
			Assert.Null(TestGame.Find(Picker));
			Assert.Null(TestGame.Find("options/optionsPanel"));
			Assert.Equal("Russian", PlayerPrefs.GetString("Language"));
			Tap("options/optionsButton");
			Assert.Equal("Russian", TestGame.Find("options/optionsPanel/smallLanguageButton/icon").GetComponent<UISprite>().spriteName);
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void WithTwoLanguagesTheButtonCyclesAndWithOneItHides()
	{
		using (StartMenu())
		{
			// The allowed set is copied so the finally can UnionWith it and undo the IntersectWith
			// and Remove below.
			var saved = new System.Collections.Generic.HashSet<Language>(LanguageConfig.AllowedLaunguages);
			try
			{
				LanguageConfig.AllowedLaunguages.IntersectWith(new[] { Language.English, Language.Russian });
				Tap("options/optionsButton");
				// With two languages allowed, the small button switches straight to the other one
				// and never opens the picker.
				Tap("options/optionsPanel/smallLanguageButton");
				Assert.Equal(Language.Russian, LanguageConfig.CurrentLanguage);
				Assert.Null(TestGame.Find(Picker));
				LanguageConfig.AllowedLaunguages.Remove(Language.Russian);
				// CheckVisibility is called by hand after the set shrinks to one language; the
				// button then hides itself.
				LanguageSelectorSmall.instance.smallLanguageButton.CheckVisibility();
				Assert.False(LanguageSelectorSmall.instance.smallLanguageButton.gameObject.activeSelf);
			}
			finally
			{
				LanguageConfig.AllowedLaunguages.UnionWith(saved);
			}
		}
	}

	[Fact]
	public void SpritesByLanguageFallBackToEnglish()
	{
		using (StartMenu())
		{
			GameObject go = new GameObject("logo");
			SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
			SpriteByLanguage art = go.AddComponent<SpriteByLanguage>();
			// Only English and Dutch sprites are given, so every other language has to fall back.
			art.EnglishTexture = Sprite.Create(new Texture2D(10, 10) { name = "en" }, new Rect(0, 0, 10, 10), Vector2.zero);
			art.DutchTexture = Sprite.Create(new Texture2D(10, 10) { name = "nl" }, new Rect(0, 0, 10, 10), Vector2.zero);
			// One step lets the new component start before the language changes.
			Player.Step();
			LanguageUtils.ChangeLanguage("Dutch");
			Assert.Equal("nl", renderer.sprite.name);
			LanguageUtils.ChangeLanguage("Russian");
			// Russian has no sprite here, so the English one is shown.
			Assert.Equal("en", renderer.sprite.name);
		}
	}

	[Fact]
	public void UnitsFollowTheSlavicPluralRuleAndLocaleCodesMapToLanguages()
	{
		using (StartMenu())
		{
			LanguageUtils.ChangeLanguage("Russian");
			// Slavic plural forms: 1 takes the singular, 22 ends in 2 and is not 12 to 14 so it
			// takes the "few" form, and 12 is a teen and takes the "many" form.
			Assert.Equal("1 час", LanguageUtils.GetUnits(1, "Hours", "{0} {1}"));
			Assert.Equal("22 часа", LanguageUtils.GetUnits(22, "Hours", "{0} {1}"));
			Assert.Equal("12 часов", LanguageUtils.GetUnits(12, "Hours", "{0} {1}"));
			LanguageUtils.ChangeLanguage("English");
			// 3725.9 s gives 3725 whole seconds: 3600 make 1 hour, and the remaining 125 give 2
			// minutes and 5 seconds; the fraction is dropped, not rounded up to 6.
			Assert.Equal("1 hour 2 minutes 5 seconds", LanguageUtils.ToFullStringTime(3725.9f));
			// A region-qualified code such as "nl_BE" maps to its language, while an unsupported
			// code such as "zh" leaves the given fallback, English.
			LanguageUtils.TrySetLanguage("nl_BE", Language.English);
			Assert.Equal(Language.Dutch, LanguageConfig.CurrentLanguage);
			LanguageUtils.TrySetLanguage("zh", Language.English);
			Assert.Equal(Language.English, LanguageConfig.CurrentLanguage);
		}
	}

	[Fact]
	public void QualityIsDetectedAtStartAndASavedLevelIsKept()
	{
		using (StartMenu())
		{
			Assert.Equal(QualityDetection.DetectQuality(), QualityLevel.GetQualityLevel());
			// On a fresh start no level is saved, so GetInt returns the given default of -1 and
			// the detected level is in use.
			Assert.Equal(-1, PlayerPrefs.GetInt("SelectedQualityLevel", -1));
			PlayerPrefs.SetInt("SelectedQualityLevel", (int)Quality.Good);
			// Once a level is saved, AutoChooseQualityLevel keeps it instead of detecting again.
			QualityDetection.AutoChooseQualityLevel();
			Assert.Equal(Quality.Good, QualityLevel.GetQualityLevel());
		}
	}

	[Fact]
	public void CtrlPageUpAndPageDownChangeTheQualityWithinItsRangeAndGatedObjectsFollow()
	{
		using (StartMenu())
		{
			// The effects object is gated by quality: it is active at Fantastic and inactive at
			// Beautiful.
			GameObject effects = TestGame.Find("MainMenuLogic/effects");
			QualityDetection.SetQuality((int)Quality.Fantastic);
			Assert.True(effects.activeSelf);
			// Ctrl+PageDown lowers the quality one step from Fantastic to Beautiful and saves the
			// new level to prefs.
			PressKeys(KeyCode.LeftControl, KeyCode.PageDown);
			Assert.Equal(Quality.Beautiful, QualityLevel.GetQualityLevel());
			Assert.Equal((int)Quality.Beautiful, PlayerPrefs.GetInt("SelectedQualityLevel"));
			Assert.False(effects.activeSelf);
			// PageDown without Ctrl changes nothing.
			PressKeys(KeyCode.PageDown);
			Assert.Equal(Quality.Beautiful, QualityLevel.GetQualityLevel());
			// The first Ctrl+PageUp goes from Beautiful back to Fantastic; the second is clamped
			// at the top, so the level stays Fantastic.
			PressKeys(KeyCode.LeftControl, KeyCode.PageUp);
			PressKeys(KeyCode.LeftControl, KeyCode.PageUp);
			Assert.Equal(Quality.Fantastic, QualityLevel.GetQualityLevel());
			Assert.True(effects.activeSelf);
			QualityDetection.SetQuality((int)QualityLevel.MinQualityLevel);
			// At MinQualityLevel, a further Ctrl+PageDown is clamped and the level stays the same.
			PressKeys(KeyCode.LeftControl, KeyCode.PageDown);
			Assert.Equal(QualityLevel.MinQualityLevel, QualityLevel.GetQualityLevel());
		}
	}

	[Fact]
	public void QualityFiltersDestroyToggleAndGroupObjects()
	{
		using (StartMenu())
		{
			QualityDetection.SetQuality((int)Quality.Fantastic);
			GameObject low = new GameObject("low");
			QualityFilter filter = low.AddComponent<QualityFilter>();
			// MaxQuality Good is below the current Fantastic, so CheckFilter destroys this object.
			filter.MaxQuality = Quality.Good;
			filter.CheckFilter();
			GameObject holder = new GameObject("group");
			GameObject member = new GameObject("member");
			// QualityGroup2 toggles its members rather than destroying them; this member needs at
			// least Beautiful.
			QualityGroup2 group = holder.AddComponent<QualityGroup2>();
			group.Objects = new System.Collections.Generic.List<QualtyGroupElement> { new QualtyGroupElement { Object = member, MinQuality = Quality.Beautiful } };
			group.CheckFilter();
			// Unity destroys objects at the end of the frame, so a step is needed before the
			// destroyed object compares equal to null.
			Player.Step();
			Assert.True(low == null);
			Assert.True(member.activeSelf);
			QualityDetection.SetQuality((int)Quality.Good);
			// Dropping the quality to Good deactivates the member without another CheckFilter
			// call.
			Assert.False(member.activeSelf);
		}
	}

	[Fact]
	public void LowFramesPerSecondLowerTheQuality()
	{
		// FrameTime is shared static state and is put back in the finally so later tests run at
		// normal speed.
		float frame = Player.FrameTime;
		try
		{
			using (StartMenu())
			{
				QualityDetection.SetQuality((int)Quality.Fantastic);
				// 0.1 s per frame is 10 frames per second; six seconds of this drop the quality
				// one step, from Fantastic to Beautiful, and turn vSync on.
				Player.FrameTime = 0.1f;
				Player.Run(6f);
				Assert.Equal(Quality.Beautiful, QualityLevel.GetQualityLevel());
				Assert.True(QualitySettings.vSyncCount >= 1);
			}
		}
		finally
		{
			Player.FrameTime = frame;
		}
	}

	[Fact]
	public void HelpPagesStepThroughAndCloseAfterTheLast()
	{
		using (StartMenu())
		{
			Tap("options/optionsButton");
			Tap("options/optionsPanel/helpButton");
			TutorialPopup help = Object.FindObjectOfType<TutorialPopup>();
			// The help starts on the first page, and each tap on next hides the current page and
			// shows the following one.
			Assert.True(help.tutorials[0].activeSelf);
			Tap("UI Root/TutorialPopup(Clone)/toggleList/nextButton");
			Assert.False(help.tutorials[0].activeSelf);
			Assert.True(help.tutorials[1].activeSelf);
			Tap("UI Root/TutorialPopup(Clone)/toggleList/nextButton");
			// Two more taps after the second page move past the last page and close the popup.
			Tap("UI Root/TutorialPopup(Clone)/toggleList/nextButton");
			Assert.Null(TestGame.Find("UI Root/TutorialPopup(Clone)"));
		}
	}

	[Fact]
	public void TheDailyBonusShowsOnItsDayAndGrantsItsReward()
	{
		using (StartMenu(withServer: true))
		{
			// Checks that a fresh start with a server shows no daily bonus popup and has no bonus
			// due.
			Assert.Null(Object.FindObjectOfType<DailyBonusPopup>());
			Assert.False(DailyBonus.Check());
			int rubies = Wealth.Get(WealthType.RUBIES);
			// Last use yesterday with a chain of 2 makes today day 3, which grants 3 rubies.
			SetHistory(DateTime.Now.AddDays(-1), 2);
			Assert.True(DailyBonus.Check());
			// The rubies are credited during the second of play after Check returns true.
			Player.Run(1f);
			Assert.Equal(rubies + 3, Wealth.Get(WealthType.RUBIES));
			DailyBonusPopup popup = Object.FindObjectOfType<DailyBonusPopup>();
			Assert.Equal("Daily bonus: day 3!", popup.HeaderLabel.text);
			Assert.Equal("3 [ruby]", popup.RewardLabel.text);
			// Days is zero-based: index 1 is a past day (Normal), index 2 is today, day 3
			// (Active), and index 3 is still to come (Passive).
			Assert.Equal(WidgetState.Normal, popup.Days[1].state);
			Assert.Equal(WidgetState.Active, popup.Days[2].state);
			Assert.Equal(WidgetState.Passive, popup.Days[3].state);
			Tap("UI Root/DailyBonusPopup(Clone)/CloseButtons/CloseButton");
			Assert.Null(Object.FindObjectOfType<DailyBonusPopup>());
			// Closing the popup leaves the bonus not due again for today.
			Assert.False(DailyBonus.Check());
		}
	}

	static void SetHistory(DateTime lastUsed, int chainedUse)
	{
		// A new holder replaces all saved bonus history with this one entry, stored under
		// "BonusHistory" where DailyBonus.Check reads it.
		BonusHistoryHolder holder = new BonusHistoryHolder();
		holder.AddHistory(DailyBonus.bonus.bonusId, new BonusHistory(lastUsed, chainedUse));
		PlayerPrefs.SetString("BonusHistory", holder.Serialize());
	}

	[Fact]
	public void AMissedDayOrTheChainsEndStartsTheDailyBonusAgain()
	{
		using (StartMenu(withServer: true))
		{
			int rubies = Wealth.Get(WealthType.RUBIES);
			// A last use two days ago breaks the chain, so the bonus starts again.
			SetHistory(DateTime.Now.AddDays(-2), 4);
			Assert.True(DailyBonus.Check());
			// Yesterday with a chain of 7 is the chain's end, so it also starts again; together
			// the two checks add 2 rubies.
			SetHistory(DateTime.Now.AddDays(-1), 7);
			Assert.True(DailyBonus.Check());
			Assert.Equal(rubies + 2, Wealth.Get(WealthType.RUBIES));
		}
	}

	[Fact]
	public void BonusNoticesShowTheirRewardAndAOneTimeBonusIsCredited()
	{
		using (StartMenu(withServer: true))
		{
			// A fresh BonusHistoryHolder is passed each time, so neither bonus counts as already
			// used.
			new OneTimeBonus("gold", new Reward(RewardType.GOLD, 5)).Process(new BonusHistoryHolder());
			Assert.Equal("You got 5 [gold]!", Object.FindObjectOfType<BonusPopupGold>().PopupName.text);
			// The gold notice is closed and given a second to go away before the ruby bonus is
			// processed.
			Object.FindObjectOfType<BonusPopupGold>().Close();
			Player.Run(1f);
			int rubies = Wealth.Get(WealthType.RUBIES);
			new OneTimeBonus("welcome", new Reward(RewardType.RUBIES, 3)).Process(new BonusHistoryHolder());
			Player.Run(1f);
			Assert.Equal(rubies + 3, Wealth.Get(WealthType.RUBIES));
			Assert.NotNull(Object.FindObjectOfType<BonusPopupRuby>());
		}
	}

	[Fact]
	public void TheRateButtonAsksAndAnAnswerIsRemembered()
	{
		using (StartMenu())
		{
			Tap("MainMenuLogic/rateButton");
			RateGamePopup popup = Object.FindObjectOfType<RateGamePopup>();
			Assert.Equal("Do you like the game? Rate it!", popup.Header.text);
			// Answering No still stores rated=1, so the player is not asked again.
			GameStart.Tap(popup.NoButton.gameObject);
			Player.Run(1f);
			Assert.Equal(1, PlayerPrefs.GetInt("rated"));
			Assert.Null(Object.FindObjectOfType<RateGamePopup>());
		}
	}

	[Fact]
	public void TheBugReportShowsTheUidCopiesItAndSends()
	{
		using (StartMenu())
		{
			ReportBugPopup.ShowPopup();
			Player.Run(1f);
			// The popup's uid label and the clipboard after copying must both equal the client
			// system uid.
			Assert.Equal(Payments.GetClientSystemUid(), TestGame.Find("UI Root/ReportBugPopup(Clone)/myUid").GetComponent<UILabel>().text);
			Tap("UI Root/ReportBugPopup(Clone)/copyButton");
			Assert.Equal(Payments.GetClientSystemUid(), NGUITools.clipboard);
			// Sending closes the popup without throwing.
			Tap("UI Root/ReportBugPopup(Clone)/sendButton");
			Assert.Null(TestGame.Find("UI Root/ReportBugPopup(Clone)"));
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void BackClosesTheTopmostPopupBeforeItOpensTheOptions()
	{
		using (StartMenu())
		{
			Tap("MainMenuLogic/rateButton");
			// Escape closes only the topmost popup; the options stay shut, and "rated" stays 0
			// because closing is not an answer.
			PressKeys(KeyCode.Escape);
			Player.Run(1f);
			Assert.Null(Object.FindObjectOfType<RateGamePopup>());
			Assert.Null(TestGame.Find("options/optionsPanel"));
			Assert.Equal(0, PlayerPrefs.GetInt("rated"));
		}
	}

	[Fact]
	public void ExitOnTheMenuQuitsTheGame()
	{
		using (StartMenu())
		{
			Tap("options/optionsButton");
			Tap("options/optionsPanel/exitButton");
			// On the main menu, exit asks the player to quit instead of changing scene.
			Assert.True(Player.QuitRequested);
		}
	}

	[Fact]
	public void ExitOnTheMapLeavesForTheMenuAndInALevelAsksToQuitIt()
	{
		using (TestGame game = StartMenu())
		{
			Tap("MainMenuLogic/mainMenuButton/playButton");
			Assert.True(game.RunUntil(() => Application.loadedLevelName == "Map" && TestGame.Find("options/optionsButton") != null, 10f));
			Tap("options/optionsButton");
			Tap("options/optionsPanel/exitButton");
			// On the map, exit goes back to the main menu and does not quit.
			Assert.True(game.RunUntil(() => Application.loadedLevelName == "Main", 5f));
			Assert.False(Player.QuitRequested);
			TestGame.OpenLevel(1);
			// Waiting until no popups show lets the level's mission popup close before the options
			// are used; exit inside a level then asks to quit the mission.
			Assert.True(game.RunUntil(() => !IngamePopup.PopupsShown(), 10f));
			Tap("options/optionsButton");
			Tap("options/optionsPanel/exitButton");
			Assert.NotNull(Object.FindObjectOfType<QuitMissionPopup>());
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void TheOptionsMusicAndSoundButtonsShowTheirState()
	{
		using (StartMenu())
		{
			Tap("options/optionsButton");
			// The music button shows its state by sprite name; one tap on each toggle turns both
			// off.
			Assert.Equal("music-on", TestGame.Find("options/optionsPanel/musicToggleButton").GetComponent<UISprite>().spriteName);
			Tap("options/optionsPanel/musicToggleButton");
			Tap("options/optionsPanel/soundToggleButton");
			Assert.Equal("music-off", TestGame.Find("options/optionsPanel/musicToggleButton").GetComponent<UISprite>().spriteName);
			Assert.Equal("sound-off", TestGame.Find("options/optionsPanel/soundToggleButton").GetComponent<UISprite>().spriteName);
		}
	}

	[Fact]
	public void ForTheOkPartnerTheOptionsShowTheOkGroupLinkAtTheArcsStartAndItOpensThePage()
	{
		// Partner and payment service are static; the finally restores the default partner and
		// clears the service again so later tests start without this setup.
		PartnerSetup.partner = PartnerKind.Ok;
		The.paymentService = null;
		try
		{
			using (StartMenu())
			{
				Tap("options/optionsButton");
				Assert.Null(TestGame.Find("options/optionsPanel/facebookGroupButton"));
				// With the OK partner, the Facebook group button is absent, the OK group button
				// sits at the top of the arc, and the music toggle is at the bottom.
				Assert.Equal(new Vector3(0, 205, 0), TestGame.Find("options/optionsPanel/okGroupButton").transform.localPosition);
				Assert.Equal(new Vector3(0, -110, 0), TestGame.Find("options/optionsPanel/musicToggleButton").transform.localPosition);
				// The link opened by the tap is read from Player.LastOpenedUrl.
				Tap("options/optionsPanel/okGroupButton");
				Assert.Equal("https://example.com/ok-group", Player.LastOpenedUrl);
			}
		}
		finally
		{
			PartnerSetup.partner = PartnerSetup.DefaultPartner;
			The.paymentService = null;
		}
	}

	[Fact]
	public void BackTogglesTheOptionsAndAltReturnTheFullscreen()
	{
		using (StartMenu())
		{
			// With no popup open, Escape opens the options, and a second press closes them.
			PressKeys(KeyCode.Escape);
			Player.Run(1f);
			Assert.NotNull(TestGame.Find("options/optionsPanel"));
			PressKeys(KeyCode.Escape);
			Player.Run(1f);
			Assert.Null(TestGame.Find("options/optionsPanel"));
			bool full = Screen.fullScreen;
			// Alt+Return flips fullscreen, whichever state it started in.
			PressKeys(KeyCode.LeftAlt, KeyCode.Return);
			Assert.NotEqual(full, Screen.fullScreen);
		}
	}
}
