// The level editor: the editor popup and F7–F9, the editor's modes, saving, playing the saved levels, the screenshot tool.
using System.Linq;
using UnityEngine;
using Xunit;

public class EditorTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so this clears the shared The.level before each
	/// one; the play tests later read The.level to check the level the game loaded.
	/// </summary>
	public EditorTests()
	{
		The.level = null;
	}

	/// <summary>
	/// Starts a fresh game, presses F7, waits until a LevelEditor exists, then picks the named
	/// level from the editor's list. The caller owns the returned game and disposes it with using.
	/// </summary>
	static TestGame OpenEditor(string levelName)
	{
		TestGame game = new TestGame();
		Player.Run(8f);
		Player.PressKey(KeyCode.F7);
		Assert.True(game.RunUntil(() => Object.FindObjectOfType<LevelEditor>() != null));
		// The scene load ends (a load still running would refuse the next one).
		Player.Run(1f);
		Gui(levelName);
		return game;
	}

	static void Gui(string caption, int button = 0)
	{
		GUI.Press(caption, button);
		Player.Step();
	}

	static LevelConfig Level(string name)
	{
		// First throws when no level has the name, so a misspelt name fails the test at once.
		return LevelConfig.LoadAll().First(l => l.name == name);
	}

	/// <summary>
	/// Reads the copy that ServerLevels stores, with checkedLevels choosing which of its sets is
	/// read. Comparing it with Level shows that an edit was written out and not only changed in
	/// memory.
	/// </summary>
	static LevelConfig Saved(string name, bool checkedLevels = false)
	{
		return ServerLevels.Load(checkedLevels).First(l => l.name == name);
	}

	[Fact]
	public void EditorPopupButtonsOpenTheEditorScene()
	{
		using (TestGame game = new TestGame())
		{
			// Find returns null until the menu has loaded, so the test waits for the button before
			// tapping it.
			Assert.True(game.RunUntil(() => TestGame.Find("MainMenuLogic/mainMenuButton/levelEditorButton") != null));
			GameStart.Tap(TestGame.Find("MainMenuLogic/mainMenuButton/levelEditorButton"));
			Assert.True(game.RunUntil(() => TestGame.Find("UI Root/LevelEditorPopup(Clone)/uncheckedButton") != null));
			GameStart.Tap(TestGame.Find("UI Root/LevelEditorPopup(Clone)/uncheckedButton"));
			Assert.True(game.RunUntil(() => Object.FindObjectOfType<LevelEditor>() != null));
			Player.Run(1f);
			Assert.False(ScenesLogic.editorLevels);
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void PaletteBrushPaintsTheCellAndSaveKeepsIt()
	{
		using (OpenEditor("Level1_2"))
		{
			Gui(Localization.Get("EditorPalette"));
			// Board cells are buttons with an empty caption, so "" presses the first one and "#n"
			// the one at index n, counted row by row. With seven columns, #8 is cell (1, 1).
			GUI.Press("Jelly");
			Gui("#8");
			Assert.Equal(CellKind.Jelly, Level("Level1_2").GetCell(1, 1).cellKind);
			// The saved copy already holds the Jelly, so a brush stroke is saved as soon as it is
			// painted.
			Assert.Equal(CellKind.Jelly, Saved("Level1_2").GetCell(1, 1).cellKind);
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void CakeClearsItsFootprintAndMustFitTheBoard()
	{
		using (OpenEditor("Level1_1"))
		{
			LevelConfig level = Level("Level1_1");
			Gui(Localization.Get("EditorPalette"));
			GUI.Press("Cake Random");
			// A cake at column 6 would reach past the board's right edge, so the press is refused
			// and the cell keeps its Normal item.
			Gui("#6");
			Assert.Equal(ItemKind.Normal, level.GetCell(6, 0).startItem);
			Gui("");
			// At (0, 0) the cake fits, so it takes that cell and empties the other three cells of
			// its two-by-two footprint.
			Assert.Equal(ItemKind.Cake, level.GetCell(0, 0).startItem);
			Assert.Equal(ItemKind.None, level.GetCell(1, 0).startItem);
			Assert.Equal(ItemKind.None, level.GetCell(0, 1).startItem);
			Assert.Equal(ItemKind.None, level.GetCell(1, 1).startItem);
		}
	}

	[Fact]
	public void ShiftArrowsMoveTheBoardAndRowButtonsEditARow()
	{
		using (OpenEditor("Level1_1"))
		{
			LevelConfig level = Level("Level1_1");
			// Puts a cage straight into the loaded config, so the test can follow the shift by the
			// cage's position.
			level.GetCell(0, 0).cage = true;
			Gui(Localization.Get("EditorShift"));
			Gui("→");
			Assert.False(level.GetCell(0, 0).cage);
			Assert.True(level.GetCell(1, 0).cage);
			Gui("←");
			Assert.True(level.GetCell(0, 0).cage);
			Assert.Equal(1, Saved("Level1_1").offsetX);
			// In shift mode, "C" empties row 0 of start items, and "R" fills the row with random
			// colours between 1 and numberOfColours.
			Gui("C");
			Assert.All(Enumerable.Range(0, 7), x => Assert.Equal(ItemKind.None, level.GetCell(x, 0).startItem));
			Gui("R");
			Assert.All(Enumerable.Range(0, 7), x => Assert.InRange((int)level.GetCell(x, 0).startColor, 1, level.numberOfColours));
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void TeleportLeftClickEnablesWithTargetRightClickDisables()
	{
		using (OpenEditor("Level1_1"))
		{
			// Holds the cell object itself, so the later checks show that the clicks change the
			// loaded config in place.
			CellConfig cell = Level("Level1_1").GetCell(3, 0);
			Gui(Localization.Get("EditorTeleport"));
			Gui("#3");
			Assert.True(cell.TeleportEnabled());
			// Typing 5 into the cell's field sets the teleport's target column, and the saved copy
			// has it at once.
			GUI.Type("#3", "5");
			Player.Step();
			Assert.Equal(5, Saved("Level1_1").GetCell(3, 0).teleport.column);
			Gui("#3", 1);
			Assert.False(cell.TeleportEnabled());
			// A right click on a cell that never had a teleport turns one on as well.
			Gui("#4", 1);
			Assert.True(Level("Level1_1").GetCell(4, 0).TeleportEnabled());
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void ATargetItemAndAGeneratorTakeTheirOwnKindsAndCounts()
	{
		using (TestGame game = new TestGame())
		{
			Assert.True(game.RunUntil(() => TestGame.Find("MainMenuLogic/mainMenuButton/playButton") != null, 10f));
			// The "#1" suffix picks the second control with that caption: the generator's plus
			// button, Mega button and Count field, not the target's.
			game.Commands("key F7", "wait 2", "gui New", "gui Options", "gui +", "gui +#1", "gui Mega#1", "gui Normal Green", "type Count#1 7");
			// The new level is the last entry in the unchecked saved list.
			LevelConfig saved = ServerLevels.Load(false).Last();
			Assert.Equal(ItemKind.Normal, saved.TargetCandies.Single().ItemKind);
			Assert.Equal(ColorKind.Green, saved.TargetCandies.Single().Color);
			Assert.Equal(ItemKind.Mega, saved.ItemGenerator.Single().ItemKind);
			Assert.Equal(7, saved.ItemGenerator.Single().Count);
		}
	}

	[Fact]
	public void OptionsClampColoursAndBoardSizeAndKeepAScoreCondition()
	{
		using (OpenEditor("Level1_1"))
		{
			LevelConfig level = Level("Level1_1");
			Gui(Localization.Get("EditorOptions"));
			// Asks for 9 colours and 12 rows. The editor clamps these to 6 colours and 9 rows, and
			// the win condition stays Score.
			GUI.Type(Localization.Get("EditorNumberOfColors"), "9");
			Player.Step();
			GUI.Type(Localization.Get("EditorNumberOfRows"), "12");
			Player.Step();
			Assert.Equal(6, level.numberOfColours);
			Assert.Equal(9, Saved("Level1_1").numberOfRows);
			Assert.Equal(WinCondition.Score, Saved("Level1_1").WinCondition);
			Gui(Localization.Get("EditorPalette"));
			// After the board grows, the palette redraw has a cell at (6, 8), the far corner of a
			// seven-by-nine board.
			Assert.NotNull(level.GetCell(6, 8));
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void AdminTutorialStepsAndSpecialToggles()
	{
		using (OpenEditor("Level1_2"))
		{
			LevelConfig level = Level("Level1_2");
			int steps = level.tutorial.Count;
			Gui(Localization.Get("EditorTutorial"));
			Gui("+");
			Assert.Equal(steps + 1, level.tutorial.Count);
			// The tutorial list numbers steps from 1, so the step just added at index steps has
			// the caption steps + 1.
			Gui((steps + 1).ToString());
			Gui("visible");
			Assert.False(level.tutorial[steps].rows[0].cells[0].isVisible);
			Gui(Localization.Get("EditorSpecial"));
			// Toggling cell (0, 0) in special mode makes it unavailable both in memory and in the
			// saved copy.
			Gui(Localization.Get("CellToggle"));
			Assert.False(level.GetCell(0, 0).isAvalable);
			Assert.False(Saved("Level1_2").GetCell(0, 0).isAvalable);
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void F8AndF9PlayTheSavedAndTheCheckedLevels()
	{
		using (TestGame game = OpenEditor("Level1_3"))
		{
			Gui(Localization.Get("EditorPalette"));
			GUI.Press("Jelly2");
			Gui("");
			// Check puts the level in the checked set. F9 then lists only checked levels (Level1_3
			// but not Level1_1), while F8 lists the saved levels and plays Level1_3 with its
			// edits.
			Gui(Localization.Get("Check"));
			Gui(Localization.Get("Menu"));
			Assert.True(game.RunUntil(() => Object.FindObjectOfType<MainMenuLogic>() != null));
			Player.Run(3f);
			Player.PressKey(KeyCode.F9);
			Assert.True(game.RunUntil(() => GUI.LastDrawn.Contains("Button: Level1_3")));
			Assert.DoesNotContain("Button: Level1_1", GUI.LastDrawn);
			Player.Run(1f);
			Gui(Localization.Get("Menu"));
			Assert.True(game.RunUntil(() => Object.FindObjectOfType<MainMenuLogic>() != null));
			Player.Run(3f);
			Player.PressKey(KeyCode.F8);
			Assert.True(game.RunUntil(() => GUI.LastDrawn.Contains("Button: Level1_3")));
			Gui("Level1_3");
			Assert.True(game.RunUntil(() => Object.FindObjectOfType<GameLogic>() != null));
			Player.Run(1f);
			Assert.Equal(CellKind.Jelly2, The.level.GetCell(0, 0).cellKind);
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void NewLevelStaysOutOfTheCampaignsAndF8PlaysItAtTheNextStart()
	{
		using (TestGame game = OpenEditor(Localization.Get("New")))
		{
			Gui(Localization.Get("EditorPalette"));
			GUI.Press("Jelly");
			Gui("#3");
			// A new level gets a generated name, so the name is read back from the only saved
			// level.
			string name = ServerLevels.Load(false).Single().name;
			Gui(Localization.Get("Menu"));
			Assert.True(game.RunUntil(() => Object.FindObjectOfType<MainMenuLogic>() != null));
			// The level must stay out of the campaign levels both right after the edit and after a
			// restart on the same data folder.
			Assert.DoesNotContain(LevelConfig.LoadAll(), l => l.name == name);
			GameStart.Begin(game.DataDir, 1, "");
			Assert.True(game.RunUntil(() => Object.FindObjectOfType<MainMenuLogic>() != null));
			Assert.DoesNotContain(LevelConfig.LoadAll(), l => l.name == name);
			Player.Run(3f);
			Player.PressKey(KeyCode.F8);
			Assert.True(game.RunUntil(() => GUI.LastDrawn.Contains("Button: " + name)));
			Player.Run(1f);
			Gui(name);
			Assert.True(game.RunUntil(() => Object.FindObjectOfType<GameLogic>() != null));
			Assert.Equal(CellKind.Jelly, The.level.GetCell(3, 0).cellKind);
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void TargetItemChoiceIsSavedOnMenu()
	{
		using (TestGame game = OpenEditor("Level1_1"))
		{
			Gui(Localization.Get("EditorOptions"));
			Gui("+");
			Gui("Harvest Random");
			Gui(Localization.Get("Menu"));
			// The target kind reaches the saved copy when the editor is left through Menu.
			Assert.Equal(ItemKind.Harvest, Saved("Level1_1").TargetCandies.Single().ItemKind);
		}
	}

	[Fact]
	public void ScreenshotEditorCapturesOnceWhenTicked()
	{
		using (TestGame game = new TestGame())
		{
			// The loader's scene load ends first (one cut short would refuse the next test's loads).
			Assert.True(game.RunUntil(() => Object.FindObjectOfType<MainMenuLogic>() != null));
			Player.Run(1f);
			string logged = null;
			// Keeps the last logged message that names a screenshot. The callback is removed after
			// one step, so later logs can't overwrite it.
			Application.RegisterLogCallback((condition, trace, type) => logged = condition.Contains("Screenshot_") ? condition : logged);
			// The tool is placed on an object named "UI Root" with a child "Popup", and the
			// expected log names that child.
			ScreenshotEditor tool = new GameObject("UI Root").AddComponent<ScreenshotEditor>();
			new GameObject("Popup").transform.parent = tool.transform;
			// Setting start captures on the next frame and clears start, so exactly one capture is
			// made.
			tool.start = true;
			Player.Step();
			Application.RegisterLogCallback(null);
			Assert.False(tool.start);
			Assert.Contains("Screenshot_Popup_", logged);
		}
	}
}
