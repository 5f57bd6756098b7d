// The loader, the logo splash, the main menu and the screen adaptation, from the start.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>
/// Runs the game from its loader through a TestGame and checks the loader bar, the menu fade, the
/// editor key, the uid popup, the partner logo splash, the preload fade between scenes, the wide
/// and tall root, singleton registration, the more-games button, typo commands, the map drag and
/// playing a level from the show output. Each test holds its TestGame in a using block so it is
/// disposed even on failure, and waits with game.RunUntil until MenuShown. It then drives the game
/// with taps, text commands or player steps, and checks scene objects and the lines TestGame.Shown
/// prints. Static settings such as the partner and the screen size are restored in finally blocks.
/// ShownCandies parses the board from the show lines, and InARow tests a swap on that parsed board.
/// </summary>
public class StartTests
{
	static bool MenuShown()
	{
		// The existence of the play button is the sign that the menu scene has finished loading.
		return TestGame.Find("MainMenuLogic/mainMenuButton/playButton") != null;
	}

	[Fact]
	public void LoaderProgressFollowsTheMenuLoadThenThePlayButtonShows()
	{
		using (TestGame game = new TestGame())
		{
			Assert.Equal("Loader", Application.loadedLevelName);
			LoaderLogic loader = Object.FindObjectOfType<LoaderLogic>();
			float[] progress = new float[8];
			// Samples the loader bar's x scale for up to eight frames, stopping early once the
			// Loader scene is replaced.
			for (int i = 0; i < progress.Length && Application.loadedLevelName == "Loader"; i++)
			{
				progress[i] = loader.loading.transform.localScale.x;
				Player.Step();
			}
			// At least one sample strictly between 0 and 1 shows that the bar filled gradually
			// rather than jumping.
			Assert.Contains(progress, p => p > 0f && p < 1f);
			Assert.True(game.RunUntil(MenuShown, 10f));
			Assert.Equal("Main", Application.loadedLevelName);
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void AfterAnAnimatedLoaderTheMenuFadesInAndStays()
	{
		using (TestGame game = new TestGame(false))
		{
			// The flag is set before the menu loads, so the menu opens behind the black fade.
			LoaderLogic.WasBlackScreen = true;
			Assert.True(game.RunUntil(MenuShown, 10f));
			Assert.NotNull(TestGame.Find("MainMenuLogic/mainMenuButton/fade/blackFade"));
			Player.Run(4f);
			// After four seconds the whole fade object is gone, while the menu stays shown.
			Assert.Null(TestGame.Find("MainMenuLogic/mainMenuButton/fade"));
			Assert.True(MenuShown());
		}
	}

	[Fact]
	public void EditorKeysWaitForTheMenuToLoad()
	{
		using (TestGame game = new TestGame())
		{
			game.RunUntil(() => Application.loadedLevelName == "Main", 5f);
			Player.PressKey(KeyCode.F7);
			Player.Step();
			Player.Run(1f);
			// An F7 press before the menu has loaded must not leave the Main scene.
			Assert.Equal("Main", Application.loadedLevelName);
			Assert.True(game.RunUntil(MenuShown, 10f));
			Player.PressKey(KeyCode.F7);
			// The same key, pressed once the menu shows, opens the Editor scene.
			Assert.True(game.RunUntil(() => Application.loadedLevelName == "Editor", 5f));
		}
	}

	[Fact]
	public void UidPopupShowsTheIdAndMailsSupport()
	{
		using (TestGame game = new TestGame())
		{
			Assert.True(game.RunUntil(MenuShown, 10f));
			GameStart.Tap(TestGame.Find("MainMenuLogic/uidButton"));
			Player.Run(1f);
			ConfirmPopup popup = Object.FindObjectOfType<ConfirmPopup>();
			Assert.StartsWith("UID: ", popup.Header.text);
			GameStart.Tap(popup.ConfirmButton.gameObject);
			// Confirming the popup opens a mailto url rather than changing any game state.
			Assert.StartsWith("mailto:", Player.LastOpenedUrl);
		}
	}

	[Fact]
	public void NopayLogoSplashShowsTheLogoFileThenTurnsItselfOff()
	{
		using (TestGame game = new TestGame())
		{
			// The partner setting is static, so the finally block puts back the default for later
			// tests.
			PartnerSetup.partner = PartnerKind.Nopay;
			try
			{
				Directory.CreateDirectory(Path.Combine(game.DataDir, "logo"));
				// The splash reads its image from logo/logo.jpg in the data folder, so the file is
				// written before the splash starts.
				File.WriteAllBytes(Path.Combine(game.DataDir, "logo", "logo.jpg"), new byte[] { 0xFF, 0xD8, 0xFF, 0xC0, 0, 11, 8, 0, 64, 0, 32, 1, 1, 0x11, 0, 0xFF, 0xD9 });
				Assert.True(game.RunUntil(() => Object.FindObjectOfType<LogoScene>() != null, 5f));
				LogoScene logo = Object.FindObjectOfType<LogoScene>();
				// Polls until the image has loaded as a texture 32 wide.
				Assert.True(game.RunUntil(() => logo.Logo.mainTexture != null && logo.Logo.mainTexture.width == 32, 5f));
				// The show line of the Logo widget must name the same texture that was loaded.
				Assert.Contains(TestGame.Shown(), l => l.StartsWith("LogoScene/Logo [UITexture") && l.Contains(" texture=" + logo.Logo.mainTexture.name + " "));
				// The splash turns its own object off within 15 seconds, without any input.
				Assert.True(game.RunUntil(() => !logo.gameObject.activeSelf, 15f));
			}
			finally
			{
				PartnerSetup.partner = PartnerSetup.DefaultPartner;
			}
		}
	}

	[Fact]
	public void SceneChangesFadeThePreloadScreenInAndOut()
	{
		using (TestGame game = new TestGame())
		{
			Assert.True(game.RunUntil(MenuShown, 10f));
			// Single also checks that exactly one preload screen exists among the scene objects.
			ZoomaPreloadScreen screen = Player.SceneObjects.Select(o => o.GetComponent<ZoomaPreloadScreen>()).Single(s => s != null);
			ScenesLogic.LoadMapOrGame();
			// Fade in: within two seconds the screen is active and its panel is fully opaque.
			Assert.True(game.RunUntil(() => screen.gameObject.activeSelf && screen.GetComponent<UIPanel>().alpha >= 1f, 2f));
			// Fade out: the Map scene has loaded and the screen is inactive again.
			Assert.True(game.RunUntil(() => Application.loadedLevelName == "Map" && !screen.gameObject.activeSelf, 5f));
		}
	}

	[Fact]
	public void ScreenSizeChangesSwitchTheRootBetweenWideAndTall()
	{
		using (TestGame game = new TestGame())
		{
			Assert.True(game.RunUntil(MenuShown, 10f));
			UIRootWide wide = (UIRootWide)Player.MakeObject(typeof(UIRootWide), false);
			wide.uiRoot = wide.gameObject.AddComponent<UIRoot>();
			Player.Step();
			// At the default 1280 by 720 screen the root's manual height is 960.
			Assert.Equal(960, wide.uiRoot.manualHeight);
			Player.ScreenWidth = 720;
			Player.ScreenHeight = 1280;
			try
			{
				Player.Step();
				// After one frame at 720 by 1280 the root switches to a manual height of 1280.
				Assert.Equal(1280, wide.uiRoot.manualHeight);
			}
			finally
			{
				Player.ScreenWidth = 1280;
				// The screen size is static, so the landscape default is restored for later tests.
				Player.ScreenHeight = 720;
			}
		}
	}

	/// <summary>
	/// Keeps the result of RegisterSingleton from Awake, so the test can read whether this instance
	/// became the master.
	/// </summary>
	class Registered : SingletonScript
	{
		public bool master;

		void Awake()
		{
			master = RegisterSingleton();
		}
	}

	/// <summary>
	/// A separate type so its first instance registers as master on its own, independent of
	/// Registered.
	/// </summary>
	class RegisteredChild : SingletonScript
	{
		public bool master;

		void Awake()
		{
			master = RegisterSingleton();
		}
	}

	/// <summary>A first singleton on a child object leaves its parent and outlives the scene load too.</summary>
	[Fact]
	public void TheFirstSingletonOutlivesSceneLoadsAndACopyIsDestroyed()
	{
		using (TestGame game = new TestGame())
		{
			Registered first = (Registered)Player.MakeObject(typeof(Registered), false);
			Registered copy = (Registered)Player.MakeObject(typeof(Registered), false);
			GameObject holder = new GameObject("holder");
			GameObject child = new GameObject("child");
			child.transform.parent = holder.transform;
			RegisteredChild nested = child.AddComponent<RegisteredChild>();
			Assert.True(game.RunUntil(MenuShown, 10f));
			Assert.True(first.master);
			Assert.False(copy.master);
			// Unity's overloaded equality reports a destroyed object as null, so the copy has been
			// destroyed.
			Assert.True(copy == null);
			Assert.Single(Object.FindObjectsOfType<Registered>());
			Assert.True(nested.master);
			Assert.True(nested != null);
			// The holder is destroyed while the nested singleton lives on, so it must have left
			// its parent before the scene load.
			Assert.True(holder == null);
		}
	}

	[Fact]
	public void TheMoreGamesButtonFollowsTheLoginSyncOpensItsPageAndIsGoneAfterPlay()
	{
		using (TestGame game = new TestGame())
		{
			Assert.True(game.RunUntil(MenuShown, 10f));
			MoreGamesButton more = MainMenuUi.instance.moreGamesButton;
			// The button starts hidden; the test sets its url before the login sync shows it.
			Assert.False(more.gameObject.activeSelf);
			more.url = "https://games.example/";
			GameStart.Tap(TestGame.Find("MainMenuLogic/loginPanel/fbLoginButton"));
			Assert.True(game.RunUntil(() => more.gameObject.activeSelf, 5f));
			GameStart.Tap(more.gameObject);
			Assert.Equal("https://games.example/", Player.LastOpenedUrl);
			GameStart.Tap(TestGame.Find("MainMenuLogic/mainMenuButton/playButton"));
			// Play hides the button at once, before the Map scene has loaded.
			Assert.False(more.gameObject.activeSelf);
			Assert.True(game.RunUntil(() => Application.loadedLevelName == "Map", 5f));
		}
	}

	[Fact]
	public void ACommandWithATypoSaysWhatItExpectedAndTheStartGoesOn()
	{
		using (TestGame game = new TestGame())
		{
			StringWriter output = new StringWriter();
			// Command returns true for every typo, so a bad line does not stop the start.
			Assert.All(new[] { "key Foo", "key", "wait abc", "wait" }, typo => Assert.True(game.Start.Command(typo, output)));
			// Each error names the argument's usage and repeats what was received, even an empty
			// value. Newlines are replaced with a bar so all four lines compare as one string.
			Assert.Equal("key NAME: not a KeyCode: Foo|key NAME: not a KeyCode: |wait SECONDS: not a number: abc|wait SECONDS: not a number: |", output.ToString().Replace(System.Environment.NewLine, "|"));
			Assert.True(game.RunUntil(MenuShown, 10f));
		}
	}

	[Fact]
	public void ADragScrollsTheMapAndItsScrollBar()
	{
		using (TestGame game = new TestGame())
		{
			Assert.True(game.RunUntil(MenuShown, 10f));
			game.Commands("tap MainMenuLogic/mainMenuButton/playButton", "wait 5");
			// The map opens with its scroll bar at 1.
			Assert.Contains("WorldMapLogic/verticalScrollBar [UIProgressBar] value=1", TestGame.Shown());
			game.Commands("drag WorldMapLogic/CampaignsMap 0 -300");
			// Dragging the map 300 units down the screen moves the bar to 0.5.
			Assert.Contains("WorldMapLogic/verticalScrollBar [UIProgressBar] value=0.5", TestGame.Shown());
		}
	}

	/// <summary>The candies that show prints, by where they stand on the screen: their path and colour.</summary>
	static Dictionary<(int x, int y), string[]> ShownCandies()
	{
		// Keeps only board lines that carry an at=(x,y) screen position.
		string[] lines = TestGame.Shown().Where(l => l.StartsWith("GameLogic/Board/") && l.Contains(" at=(")).ToArray();
		Dictionary<(int x, int y), string[]> candies = new Dictionary<(int x, int y), string[]>();
		// Example: "GameLogic/Board/5x1 Normal Red 12 [X] at=(360,144)" gives the key (360,144)
		// and the value ["GameLogic/Board/5x1 Normal Red 12", "Red"]. The first group is the
		// object path used by drag, the second is the colour.
		foreach (Match m in lines.Select(l => Regex.Match(l, @"^(\S+ \w+ (\w+) \d+) \[.* at=\((\d+),(\d+)\)")))
		{
			candies[(int.Parse(m.Groups[3].Value), int.Parse(m.Groups[4].Value))] = new[] { m.Groups[1].Value, m.Groups[2].Value };
		}
		// Equal counts mean no two candies share a position. A line that did not match would
		// already have thrown, because int.Parse fails on an empty group.
		Assert.Equal(lines.Length, candies.Count);
		return candies;
	}

	/// <summary>A run of three or more of the candy's colour through the place, across or down.</summary>
	static bool InARow(Dictionary<(int x, int y), string[]> candies, (int x, int y) at)
	{
		// Counts the same-colour candies in one direction, stepping by 72, the distance this code
		// takes between neighbouring candies.
		System.Func<int, int, int> run = (dx, dy) =>
		{
			int n = 0;
			while (candies.TryGetValue((at.x + (n + 1) * dx, at.y + (n + 1) * dy), out string[] next) && next[1] == candies[at][1])
			{
				n++;
			}
			return n;
		};
		// Example: two same-colour neighbours to the right and none to the left give 2 + 0, which
		// is a run of three.
		return run(72, 0) + run(-72, 0) >= 2 || run(0, 72) + run(0, -72) >= 2;
	}

	/// <summary>After the README's first move, each candy's show line tells where it stands, so that the next matching swaps
	/// are found from show alone; left alone, the two hinted candies pulse.</summary>
	[Fact]
	public void ALevelIsPlayedOnFromShowAloneAndItsHintPulses()
	{
		using (TestGame game = new TestGame())
		{
			Assert.True(game.RunUntil(MenuShown, 10f));
			// Walks from the menu to the map, taps the first level, and presses Play in the
			// difficulty popup.
			game.Commands("tap MainMenuLogic/mainMenuButton/playButton", "wait 5", "tap WorldMapLogic/CampaignsMap/Levels/LevelButtonLoaderUnity1-1/levelButtonPrefab(Clone)", "wait 2",
				"tap UI Root/DifficultySelectorPopup(Clone)/PlayButton", "wait 8");
			// The README's drag; the number in the candy's name counts the candies that this process has made.
			game.Commands("drag " + ShownCandies().Values.Single(c => c[0].StartsWith("GameLogic/Board/5x1 Normal Red "))[0] + " 72 0", "wait 3");
			// The scripted drag must count as exactly one move.
			Assert.Equal(1, (int)The.gameLogic.moves);
			for (int move = 2; move <= 3; move++)
			{
				Dictionary<(int x, int y), string[]> candies = ShownCandies();
				// Tries each candy against its neighbour 72 to the right and 72 up. The opposite
				// directions are the same pairs, so every swap is tried once. First throws if no
				// swap makes a run.
				var swap = candies.Keys.SelectMany(a => new[] { (x: 72, y: 0), (x: 0, y: -72) }.Select(d => (a, b: (x: a.x + d.x, y: a.y + d.y), d)))
					.First(s =>
					{
						if (!candies.ContainsKey(s.b))
						{
							return false;
						}
						// Each trial swaps within a copy, so the parsed board stays intact for the
						// next trial.
						Dictionary<(int x, int y), string[]> swapped = new Dictionary<(int x, int y), string[]>(candies);
						swapped[s.a] = candies[s.b];
						swapped[s.b] = candies[s.a];
						return InARow(swapped, s.a) || InARow(swapped, s.b);
					});
				int score = (int)The.gameLogic.score;
				// Drags the first candy by the offset onto its partner.
				game.Commands("drag " + candies[swap.a][0] + " " + swap.d.x + " " + swap.d.y, "wait 3");
				Assert.Equal(move, (int)The.gameLogic.moves);
				// A matching swap must add a move and raise the score.
				Assert.True((int)The.gameLogic.score > score);
			}

			game.Commands("wait 7");
			string[] before = TestGame.Shown();
			game.Commands("wait 0.3");
			// After seven idle seconds, a 0.3-second window is compared. Except gives the distinct
			// earlier lines that no longer appear.
			string[] changed = before.Except(TestGame.Shown()).ToArray();
			Assert.Equal(2, changed.Length);
			// Exactly two board lines changed, and both in scale, because the two hinted candies
			// are pulsing.
			Assert.All(changed, l => Assert.Matches(@"^GameLogic/Board/.* scale=\(", l));
		}
	}
}
