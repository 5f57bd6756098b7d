// The board (GameLogic, cells, candies, blockers, boosters), from the start.
using System;
using System.Linq;
using System.Text.Json.Nodes;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test opens a level in its own TestGame and disposes it at the end; the helpers below act on
/// whatever board The.gameLogic holds at that moment, so they need an open level.
/// </summary>
public class BoardTests
{
	/// <summary>
	/// Read afresh on each use, so after a level loads it names the new board.
	/// </summary>
	static GameLogic L { get { return The.gameLogic; } }

	/// <summary>
	/// Column first, then row, as in every helper and test below.
	/// </summary>
	static Cell C(int c, int r)
	{
		return L.GetCell(c, r);
	}

	/// <summary>From the menu through the map into the level, its mission popup closed and the board settled.</summary>
	static GameLogic Open(TestGame game, int index)
	{
		// The chocolates' shared "one was eaten" flag outlives a level; an earlier test's board may have left it set.
		typeof(Chocolate).GetField("anyChocolateKilled", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, false);
		TestGame.OpenLevel(index);
		// RunUntil must turn true within 10 seconds; the board counts as open only once no popup
		// is shown and it is ready.
		Assert.True(game.RunUntil(() => !IngamePopup.PopupsShown() && L.IsReady(), 10f));
		return L;
	}

	/// <summary>Runs until the board stays ready (an armed bomb waits for a ready board).</summary>
	static void Settle(TestGame game)
	{
		// One ready check is not enough, as the board can start moving again after it; three
		// rounds of half a second, each followed by a wait of up to 20 seconds, must all end
		// ready.
		for (int i = 0; i < 3; i++)
		{
			Player.Run(0.5f);
			Assert.True(game.RunUntil(() => L.IsReady(), 20f));
		}
	}

	const ColorKind B = ColorKind.Blue;

	/// <summary>Every normal candy repainted in four colours with no line (Blue never used), then the given cells set to Blue; nothing burns yet.</summary>
	static void Paint(TestGame game, params int[] blue)
	{
		// The score is read first so the last step can prove that the repaint and the Blue cells
		// burnt nothing.
		int score = L.score;
		Repaint();
		// blue holds column and row pairs, so (1, 4, 2, 4) puts Blue at (1,4) and (2,4); an odd
		// count throws at blue[i + 1].
		for (int i = 0; i < blue.Length; i += 2)
		{
			Put(blue[i], blue[i + 1], B);
		}
		Player.Run(0.5f);
		Assert.Equal(score, (int)L.score);
	}

	static void Repaint()
	{
		foreach (Cell cell in L.cells)
		{
			// Only normal candies are repainted; candies of any other type and empty cells stay as
			// they are.
			if (cell.candy is NormalCandy)
			{
				// The colour number is 1 + (column + 2 × row) mod 4, so it cycles through four
				// values along a row and alternates two down a column: row 0 gives 1, 2, 3, 4, 1,
				// … and column 0 gives 1, 3, 1, 3, …, which leaves no three alike in a line.
				Put(cell.column, cell.row, (ColorKind)(1 + (cell.column + 2 * cell.row) % 4));
			}
		}
	}

	static void Put(int c, int r, ColorKind color)
	{
		Set(c, r, x => x.AddNormalCandy(color, null, null));
	}

	/// <summary>Replaces the cell's candy through the cell's own Add member.</summary>
	static void Set(int c, int r, Action<Cell> add)
	{
		// An empty cell skips the kill; otherwise the old candy is removed silently before the new
		// one is added.
		if (C(c, r).candy != null)
		{
			C(c, r).candy.KillSilent(true, false);
		}
		add(C(c, r));
	}

	static void Swap(TestGame game, int c1, int r1, int c2, int r2)
	{
		// Both cells need a candy, or the gameObject lookup fails on null; the wait of up to 5
		// seconds keeps the taps from landing while input is locked, when a tap selects nothing.
		Assert.True(game.RunUntil(() => !L.IsInputLocked(), 5f));
		GameStart.Tap(C(c1, r1).candy.gameObject);
		GameStart.Tap(C(c2, r2).candy.gameObject);
		Settle(game);
	}

	static T[] Found<T>(int c0, int r0, int c1, int r1) where T : CandyObject
	{
		// Bounds are inclusive; cells without a candy give null, which OfType drops, so the result
		// holds only candies of type T.
		return L.cells.Cast<Cell>().Where(x => x.column >= c0 && x.column <= c1 && x.row >= r0 && x.row <= r1).Select(x => x.candy).OfType<T>().ToArray();
	}

	[Fact]
	public void TapsSwapNeighboursAThreeClearsAndScoresAndAnInvalidSwapGoesBack()
	{
		using (TestGame game = new TestGame(false))
		{
			Open(game, 1);
			// Swapping (3,4) with (3,5) later moves the Blue at (3,5) up beside (1,4) and (2,4), a
			// row of three.
			Paint(game, 1, 4, 2, 4, 3, 5);
			CandyObject[] three = { C(1, 4).candy, C(2, 4).candy, C(3, 5).candy };
			CandyObject other = C(3, 4).candy, far = C(5, 5).candy;
			// A swap that makes no line: after Repaint (5,5) is colour 4 and (6,5) colour 1, and
			// colour 1 at (5,5) would have colour 2 above and below and colour 3 to its left, so
			// the candy returns and no move is counted.
			Swap(game, 5, 5, 6, 5);
			Assert.Same(far, C(5, 5).candy);
			Assert.Equal(0, (int)L.moves);
			Swap(game, 3, 4, 3, 5);
			Assert.True(three.All(x => x == null));
			Assert.Same(other, C(3, 5).candy);
			Assert.Equal(1, (int)L.moves);
			// A three scores ScoresSetup.normalCandyKill once in all, not once per candy.
			Assert.Equal(ScoresSetup.normalCandyKill, (int)L.score);
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void ATappedCandyShowsItsSelection()
	{
		using (TestGame game = new TestGame(false))
		{
			Open(game, 1);
			Assert.True(game.RunUntil(() => !L.IsInputLocked(), 5f));
			GameStart.Tap(C(3, 4).candy.gameObject);
			Assert.True(L.selection.activeInHierarchy);
			// The selection marker is moved to the tapped cell's position in the board's local
			// space.
			Assert.Equal(C(3, 4).position, L.selection.transform.localPosition);
		}
	}

	[Fact]
	public void ADragSwapsWithTheNeighbourItPointsAtAndScoresAsTwoTapsDo()
	{
		using (TestGame game = new TestGame(false))
		{
			Open(game, 1);
			Paint(game, 1, 4, 2, 4, 3, 5);
			Swap(game, 3, 4, 3, 5);
			// The first swap burnt three candies, so the same Blue cells are laid down again for
			// the drag.
			Paint(game, 1, 4, 2, 4, 3, 5);
			CandyObject blue = C(3, 5).candy, other = C(3, 4).candy;
			// The drag vector is the screen offset from the candy at (3,4) to the Blue one at
			// (3,5), so it points at that neighbour.
			Player.Drag(other.gameObject, Player.ScreenPositionOf(blue.gameObject) - Player.ScreenPositionOf(other.gameObject));
			Settle(game);
			Assert.True(blue == null);
			Assert.Equal(2, (int)L.moves);
			// Twice one three's score: the tapped swap and the dragged one score alike.
			Assert.Equal(2 * ScoresSetup.normalCandyKill, (int)L.score);
		}
	}

	[Fact]
	public void FourInARowMakesALineCandyAlongTheRun()
	{
		using (TestGame game = new TestGame(false))
		{
			Open(game, 1);
			// Swapping (2,4) with (2,5) brings Blue into (2,4), filling columns 0 to 3 of row 4;
			// swapping (5,3) with (6,3) later brings Blue into (5,3), filling rows 1 to 4 of
			// column 5.
			Paint(game, 0, 4, 1, 4, 3, 4, 2, 5, 5, 1, 5, 2, 5, 4, 6, 3);
			Swap(game, 2, 4, 2, 5);
			LineCandy line = Found<LineCandy>(0, 4, 3, 4).Single();
			// A run along row 4 gives a Horizontal line candy, in the run's colour.
			Assert.Equal(LineCandyOrientation.Horizontal, line.orientation);
			Assert.Equal(B, line.GetColor());
			Swap(game, 5, 3, 6, 3);
			Assert.Equal(LineCandyOrientation.Vertical, Found<LineCandy>(5, 0, 5, 4).Single().orientation);
			Assert.True((int)L.score >= 2 * ScoresSetup.lineCandyActivate);
		}
	}

	[Fact]
	public void AnLOrTMakesAFantikAndFiveMakeAMega()
	{
		using (TestGame game = new TestGame(false))
		{
			Open(game, 1);
			// Blue moved into (2,1) makes row 1 columns 0–2 and column 2 rows 1–3, an L sharing
			// (2,1); Blue moved into (2,6) later makes row 6 columns 0–4, five in a row.
			Paint(game, 0, 1, 1, 1, 3, 1, 2, 2, 2, 3, 0, 6, 1, 6, 3, 6, 4, 6, 2, 5);
			Swap(game, 2, 1, 3, 1);
			Assert.Equal(B, Found<FantikCandy>(0, 0, 2, 4).Single().GetColor());
			Swap(game, 2, 6, 2, 5);
			Assert.Single(Found<UniversalCandy>(0, 6, 4, 6));
			// Each of the two swaps counts as one move.
			Assert.Equal(2, (int)L.moves);
		}
	}

	static void Tap(int c, int r)
	{
		GameStart.Tap(C(c, r).candy.gameObject);
	}

	static void Cast(TestGame game, SpellKind kind, int c = -1, int r = -1)
	{
		// The stock is raised by one first, so the cast never fails for want of a booster; a
		// column of -1 means the booster gets no target tap.
		GlobalLogic.AddBoosterCount(kind, 1);
		L.CastBooster(kind);
		Assert.True(game.RunUntil(() => !L.IsInputLocked(), 5f));
		if (c >= 0)
		{
			Tap(c, r);
		}
		Settle(game);
	}

	[Fact]
	public void TwoLinesInOneMoveScoreTheSecondDoubleAndAJokerBurnsWithAnyColour()
	{
		using (TestGame game = new TestGame(false))
		{
			Open(game, 1);
			// Swapping (2,3) with (2,4) moves Blue into (2,3), completing row 3 columns 0–2, and
			// Purple into (2,4), completing row 4 columns 2–4: two lines in one move.
			Paint(game, 0, 3, 1, 3, 2, 4);
			Put(2, 3, ColorKind.Purple);
			Put(3, 4, ColorKind.Purple);
			Put(4, 4, ColorKind.Purple);
			Player.Run(0.5f);
			Swap(game, 2, 3, 2, 4);
			// The first line scores one normalCandyKill and the second two, 3 in all.
			Assert.Equal(3 * ScoresSetup.normalCandyKill, (int)L.score);
			Paint(game, 0, 6, 1, 6, 2, 5);
			CandyObject[] blue = { C(0, 6).candy, C(1, 6).candy };
			// The joker cast aimed at (2,6) burns the Blue at (0,6) and (1,6), adding one
			// normalCandyKill to make 4.
			Cast(game, SpellKind.Joker, 2, 6);
			Assert.True(blue.All(x => x == null));
			Assert.Equal(4 * ScoresSetup.normalCandyKill, (int)L.score);
		}
	}

	[Fact]
	public void ALineCandyBurnsItsRowAndTwoLinesBurnACross()
	{
		using (TestGame game = new TestGame(false))
		{
			Open(game, 1);
			Paint(game, 0, 4, 1, 4, 2, 5);
			// A Blue horizontal line candy at (0,4) joins the three made by swapping Blue into
			// (2,4).
			Set(0, 4, x => x.AddLineCandy(B, LineCandyOrientation.Horizontal, null, true));
			// Range(3, 4) gives columns 3, 4, 5 and 6 of row 4, the part of the row outside the
			// three.
			CandyObject[] row = Enumerable.Range(3, 4).Select(c => C(c, 4).candy).ToArray();
			CandyObject above = C(4, 3).candy;
			Swap(game, 2, 4, 2, 5);
			Assert.True(row.All(x => x == null));
			// (4,3) is one row up, so its survival shows the burn keeps to its row.
			Assert.True(above != null);
			Set(2, 2, x => x.AddLineCandy(B, LineCandyOrientation.Horizontal, null, true));
			Set(2, 1, x => x.AddLineCandy(B, LineCandyOrientation.Horizontal, null, true));
			CandyObject column = C(2, 6).candy, side = C(6, 1).candy, off = C(5, 5).candy;
			// Swapping the two line candies at (2,1) and (2,2) burns a cross: column 2 out to
			// (2,6) and row 1 out to (6,1), while (5,5), on neither, stays.
			Swap(game, 2, 1, 2, 2);
			Assert.True(column == null && side == null && off != null);
		}
	}

	[Fact]
	public void AFantikBlastsItsNeighboursAndAMegaBurnsTheColourItSwapsWith()
	{
		using (TestGame game = new TestGame(false))
		{
			Open(game, 1);
			Paint(game, 1, 3, 2, 3, 3, 4);
			// The Fantik replaces the Blue at (3,4), so swapping it up into (3,3) completes row 3
			// columns 1–3.
			Set(3, 4, x => x.AddFantikCandy(B, null, true));
			// These five cells are among the eight around (3,3); (6,6) is well away from it.
			CandyObject[] ring = { C(2, 2).candy, C(4, 2).candy, C(4, 3).candy, C(2, 4).candy, C(4, 4).candy };
			CandyObject far = C(6, 6).candy;
			Swap(game, 3, 3, 3, 4);
			Assert.True(ring.All(x => x == null) && far != null);
			Set(3, 3, x => x.AddMegaCandy(null, true));
			Player.Run(0.5f);
			ColorKind colour = C(3, 4).candy.GetColor();
			// Snapshot before the swap: every normal candy of the colour at (3,4), and one normal
			// candy of another colour that must survive.
			CandyObject[] same = L.cells.Cast<Cell>().Select(x => x.candy).Where(x => x is NormalCandy && x.GetColor() == colour).ToArray();
			CandyObject other = L.cells.Cast<Cell>().Select(x => x.candy).First(x => x is NormalCandy && x.GetColor() != colour);
			Swap(game, 3, 3, 3, 4);
			// More than three candies gone shows the burn reached past a simple three.
			Assert.True(same.Length > 3 && same.All(x => x == null) && other != null);
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void ALineAndAFantikBurnBandsAndTwoMegasSweepTheBoard()
	{
		using (TestGame game = new TestGame(false))
		{
			Open(game, 1);
			// No Blue cells: Paint only repaints and checks that nothing burnt.
			Paint(game);
			Set(3, 3, x => x.AddLineCandy(B, LineCandyOrientation.Horizontal, null, true));
			Set(3, 4, x => x.AddFantikCandy(B, null, true));
			// The checked cells lie in rows 2–4 or columns 2–4 around the swap; (6,0) is in
			// neither band.
			CandyObject[] band = { C(0, 2).candy, C(6, 4).candy, C(2, 0).candy };
			CandyObject off = C(6, 0).candy;
			Swap(game, 3, 3, 3, 4);
			Assert.True(band.All(x => x == null) && off != null);
			Set(3, 3, x => x.AddMegaCandy(null, true));
			Set(3, 4, x => x.AddMegaCandy(null, true));
			// Every cell's candy, nulls included, must be gone after two megas meet.
			CandyObject[] all = L.cells.Cast<Cell>().Select(x => x.candy).ToArray();
			Swap(game, 3, 3, 3, 4);
			Assert.True(all.All(x => x == null));
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void BonusCandiesGiveTimeMovesAndABoosterAndADummySwapsWithoutBurning()
	{
		using (TestGame game = new TestGame(false))
		{
			Open(game, 6);
			int shuffles = GlobalLogic.GetBoosterCount(SpellKind.Shuffle);
			// Cast adds only Killer stock, so the Shuffle count can rise only from what the burnt
			// candies give.
			Cast(game, SpellKind.Killer, 0, 4);
			Cast(game, SpellKind.Killer, 6, 4);
			Cast(game, SpellKind.Killer, 0, 5);
			Assert.Equal(10f, L.bonusTime);
			Assert.Equal(5, (int)L.MoveLimit);
			Assert.Equal(shuffles + 1, GlobalLogic.GetBoosterCount(SpellKind.Shuffle));
			DummyCandy dummy = (DummyCandy)C(6, 5).candy;
			Swap(game, 6, 5, 5, 5);
			// The same dummy object now sits at (5,5), so the swap burnt nothing.
			Assert.Same(dummy, C(5, 5).candy);
		}
	}

	[Fact]
	public void TheRandomFillLinesUpWithNoStartItem()
	{
		using (TestGame game = new TestGame(false))
		{
			// Under this seed the random fill, drawn after the start items, makes no line with them.
			UnityEngine.Random.InitState(1);
			// The seed is set before Open so the level's fill draws from it.
			Open(game, 6);
			Assert.IsType<JokerCandy>(C(6, 2).candy);
			Assert.IsType<FantikCandy>(C(6, 0).candy);
			Assert.IsType<UniversalCandy>(C(0, 2).candy);
			Assert.True(new[] { C(0, 0), C(2, 0), C(4, 0) }.All(x => x.candy is LineCandy));
			// A score of 0 shows no line burnt during the fill.
			Assert.Equal(0, (int)L.score);
		}
	}

	[Fact]
	public void EachBoosterIsCastWithStockAndNoneWithout()
	{
		using (TestGame game = new TestGame(false))
		{
			Open(game, 6);
			foreach (SpellKind kind in Enum.GetValues(typeof(SpellKind)))
			{
				// Adding minus the current count zeroes each booster's stock.
				GlobalLogic.AddBoosterCount(kind, -GlobalLogic.GetBoosterCount(kind));
			}
			// With no stock this cast does nothing, so the move limit stays 0.
			L.CastBooster(SpellKind.AddMoves);
			Assert.Equal(0, (int)L.MoveLimit);
			Cast(game, SpellKind.AddMoves);
			Cast(game, SpellKind.AddTime);
			Assert.Equal(5, (int)L.MoveLimit);
			Assert.Equal(10f, L.bonusTime);
			Cast(game, SpellKind.TimeFreeze);
			float spent = L.timeSpent;
			// Three seconds under TimeFreeze leave timeSpent exactly where it was.
			Player.Run(3f);
			Assert.Equal(spent, L.timeSpent);
			Cast(game, SpellKind.Mega, 2, 3);
			Assert.IsType<UniversalCandy>(C(2, 3).candy);
			CandyObject[] normal = L.cells.Cast<Cell>().Select(x => x.candy).Where(x => x is NormalCandy).ToArray();
			Cast(game, SpellKind.Shuffle);
			// Shuffle replaces every normal candy, so none of the old objects is left.
			Assert.True(normal.All(x => x == null));
			// Each Cast added one booster and used it, so every stock ends at 0 again.
			Assert.All(Enum.GetValues(typeof(SpellKind)).Cast<SpellKind>(), k => Assert.Equal(0, GlobalLogic.GetBoosterCount(k)));
		}
	}

	[Fact]
	public void ACakeLosesALayerPerComboBesideIt()
	{
		using (TestGame game = new TestGame(false))
		{
			Open(game, 5);
			Paint(game, 4, 2, 5, 2, 6, 3);
			CandyObject cake = C(2, 2).candy;
			// One cake object spans (2,2) and (3,3), so both cells hold the same candy.
			Assert.Same(cake, C(3, 3).candy);
			// Blue moved into (6,2) completes row 2 columns 4–6; (4,2) is next to the cake's cell
			// (3,2).
			Swap(game, 6, 2, 6, 3);
			// After one combo the first child's renderer is hidden and the second's shown, while
			// the cake itself remains, so the count stays 1.
			Assert.True(cake.transform.GetChild(1).gameObject.renderer.enabled);
			Assert.False(cake.transform.GetChild(0).gameObject.renderer.enabled);
			Assert.Equal(1, L.TotalNoOfPyramids);
		}
	}

	[Fact]
	public void AHarvestReachingACollectorIsCollected()
	{
		using (TestGame game = new TestGame(false))
		{
			Open(game, 4);
			CandyObject harvest = C(2, 0).candy;
			Assert.IsType<HarvestCandy>(harvest);
			// Killer casts clear column 2 one cell at a time, rows 1 to 6, the path from the
			// harvest's start at (2,0).
			for (int r = 1; r < 7; r++)
			{
				Cast(game, SpellKind.Killer, 2, r);
			}
			Assert.True(harvest == null);
			Assert.True((int)L.score >= ScoresSetup.harvestCandyCollect);
		}
	}


	[Fact]
	public void TheBoardFollowsTheLevelsGravityGapsTeleportsAndGenerators()
	{
		using (TestGame game = new TestGame(false))
		{
			Open(game, 7);
			// (3,2) holds no candy even after the fill.
			Assert.Null(C(3, 2).candy);
			// Down names the cell a candy moves on to, not always the one below: (4,2) leads to
			// (4,4), (2,6) to (5,0) across the board, (0,3) up to (0,2) and (1,2) sideways to
			// (2,2).
			Assert.Same(C(4, 4), C(4, 2).Down);
			Assert.Same(C(5, 0), C(2, 6).Down);
			Assert.Same(C(0, 2), C(0, 3).Down);
			Assert.Same(C(2, 2), C(1, 2).Down);
			Assert.True(C(5, 3).IsGenerator && C(0, 6).IsGenerator && !C(3, 5).IsGenerator && !C(5, 0).IsGenerator);
			Paint(game);
			CandyObject up = C(0, 3).candy, teleported = C(2, 6).candy;
			Cast(game, SpellKind.Killer, 0, 2);
			Cast(game, SpellKind.Killer, 5, 0);
			CandyObject[] sides = { C(2, 4).candy, C(4, 4).candy };
			Cast(game, SpellKind.Killer, 3, 5);
			// The killed cells are refilled along those Down links: (0,2) from (0,3) and (5,0)
			// from (2,6).
			Assert.Same(up, C(0, 2).candy);
			Assert.Same(teleported, C(5, 0).candy);
			// (3,5) is no generator, so its new candy comes from one of the side cells (2,4) or
			// (4,4).
			Assert.Contains(C(3, 5).candy, sides);
			// Cells the level marks unavailable may stay empty; every other cell ends with a
			// candy.
			Assert.True(L.cells.Cast<Cell>().All(x => !x.cellConfig.isAvalable || x.candy != null));
			Assert.Empty(Player.Exceptions);
		}
	}

	/// <summary>A level of one's own in the editor's data file, the first level changed, played from the menu's F8 list up to its settled board.</summary>
	static void OpenMine(TestGame game, Action<JsonNode> change)
	{
		// The level keeps everything of the first level but its name, an empty tutorial list and
		// what change sets.
		JsonNode level = JsonNode.Parse(((TextAsset)Resources.Load("Levels", typeof(TextAsset))).text)[0];
		level["name"] = "Mine";
		level["tutorial"] = new JsonArray();
		change(level);
		LevelConfig.LoadAll();
		// DeepClone is needed because the node still belongs to the parsed array, and
		// System.Text.Json throws when a node that already has a parent is added to another.
		System.IO.File.WriteAllText(ServerLevels.GetPath(false), new JsonArray(level.DeepClone()).ToJsonString());
		Assert.True(game.RunUntil(() => TestGame.Find("MainMenuLogic/mainMenuButton/playButton") != null, 10f));
		// Three seconds pass on the menu before F8, and the list must then draw a Mine button
		// within 10 seconds.
		Player.Run(3f);
		Player.PressKey(KeyCode.F8);
		Assert.True(game.RunUntil(() => GUI.LastDrawn.Contains("Button: Mine"), 10f));
		GUI.Press("Mine");
		// First the level's popup must appear, then close with the board ready, the same end as
		// Open.
		Assert.True(game.RunUntil(() => L != null && IngamePopup.PopupsShown(), 10f));
		Assert.True(game.RunUntil(() => !IngamePopup.PopupsShown() && L.IsReady(), 10f));
	}

	[Fact]
	public void ABonusBoosterGeneratorDropsTheBoosterItsCellNames()
	{
		using (TestGame game = new TestGame(false))
		{
			// Generators that drop a bonus booster each move.
			OpenMine(game, level =>
			{
				level["ItemGenerator"] = JsonNode.Parse("[{ \"Count\": 1, \"Interval\": 1, \"ItemKind\": \"BonusBooster\" }]");
				// Cell 3 of the first row names AddMoves as its booster; the test reaches it as
				// cell (3,0).
				level["rows"][0]["cells"][3]["bonusBooster"] = "AddMoves";
			});
			Paint(game, 1, 4, 2, 4, 3, 5);
			// A move is made first, as the generator drops its item each move.
			Swap(game, 3, 4, 3, 5);
			// Counted after the swap; the Killer casts add only Killer stock, so a rise in
			// AddMoves comes from the bonus candy.
			int boosters = GlobalLogic.GetBoosterCount(SpellKind.AddMoves);
			Cast(game, SpellKind.Killer, 3, 0);
			// The first kill at (3,0) leaves a ColorlessBonusCandy there; the second kill burns
			// it.
			Assert.IsType<ColorlessBonusCandy>(C(3, 0).candy);
			Cast(game, SpellKind.Killer, 3, 0);
			Assert.Equal(boosters + 1, GlobalLogic.GetBoosterCount(SpellKind.AddMoves));
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void ADeadBoardIsShuffledUntilItHasAMove()
	{
		using (TestGame game = new TestGame(false))
		{
			// Three by three in six colours: under this seed its first boards have no move.
			UnityEngine.Random.InitState(3);
			OpenMine(game, level =>
			{
				level["numberOfRows"] = 3;
				level["numberOfColumns"] = 3;
				level["numberOfColours"] = 6;
				level["rows"] = JsonNode.Parse("[{ \"cells\": [{}, {}, {}] }, { \"cells\": [{}, {}, {}] }, { \"cells\": [{}, {}, {}] }]");
			});
			// The hint pulses the two candies of a move.
			Assert.True(game.RunUntil(() => L.cells.Cast<Cell>().Select(x => x.candy.transform.localScale).Distinct().Count() > 1, 15f));
		}
	}

	[Fact]
	public void ARefillNeverLandsInALine()
	{
		using (TestGame game = new TestGame(false))
		{
			Open(game, 1);
			Paint(game);
			// Orange at (1,0) and (2,0), Green at (4,0) and (5,0) and Red at (3,1) and (3,2) would
			// each make a three with (3,0) if it took their colour.
			Put(1, 0, ColorKind.Orange);
			Put(2, 0, ColorKind.Orange);
			Put(4, 0, ColorKind.Green);
			Put(5, 0, ColorKind.Green);
			Put(3, 1, ColorKind.Red);
			Put(3, 2, ColorKind.Red);
			Put(3, 0, ColorKind.Purple);
			// Four kills at (3,0), each refill asserted Yellow, so none of them took Orange, Green
			// or Red.
			for (int i = 0; i < 4; i++)
			{
				Cast(game, SpellKind.Killer, 3, 0);
				Assert.Equal(ColorKind.Yellow, C(3, 0).candy.GetColor());
			}
		}
	}

	[Fact]
	public void JellyClearsUnderItsCandyACageSavesItsCandyAndMovingJellyMoves()
	{
		using (TestGame game = new TestGame(false))
		{
			Open(game, 2);
			Assert.Equal(20, L.TotalNoOfJellies);
			Assert.Equal(2, L.TotalNoOfMovingJellies);
			// Blue moved into (1,2) completes row 2 columns 1–3, which takes in the caged candy at
			// (3,2).
			Paint(game, 2, 2, 3, 2, 1, 3);
			CandyObject caged = C(3, 2).candy;
			// A caged candy cannot be moved by the player, though it can still be part of a line.
			Assert.False(caged.CanMoveUser());
			Swap(game, 1, 2, 1, 3);
			// (1,2) loses its jelly while (2,2) keeps one, so the count falls by one, from 20 to
			// 19.
			Assert.Null(C(1, 2).content);
			Assert.IsType<Jelly>(C(2, 2).content);
			Assert.Equal(19, L.TotalNoOfJellies);
			// The cage breaks but its candy stays in place, unburnt.
			Assert.False(C(3, 2).cage);
			Assert.Same(caged, C(3, 2).candy);
			Assert.NotNull(C(3, 2).movingJelly);
			Assert.Null(C(3, 3).movingJelly);
			Assert.Null(C(3, 6).movingJelly);
			Assert.True(C(2, 6).movingJelly != null || C(4, 6).movingJelly != null);
		}
	}

	[Fact]
	public void ChocolateSpreadsEachTurnUnlessOneWasEatenAndNeighbourKillsPeelBlockers()
	{
		using (TestGame game = new TestGame(false))
		{
			Open(game, 3);
			Paint(game, 4, 0, 5, 0, 6, 1, 1, 5, 1, 6, 0, 4);
			// Blue moved into (6,0) completes row 0 columns 4–6; the chocolate count after this
			// turn is 4.
			Swap(game, 6, 0, 6, 1);
			Assert.Equal(4, L.TotalNoOfChocolate);
			Cell[] before = L.cells.Cast<Cell>().Where(x => x.chocolate != null).ToArray();
			// Blue moved into (1,4) completes column 1 rows 4–6.
			Swap(game, 0, 4, 1, 4);
			Assert.Null(C(1, 3).content);
			Assert.Null(C(2, 4).chocolate);
			Cell[] after = L.cells.Cast<Cell>().Where(x => x.chocolate != null).ToArray();
			// No new chocolate cell after this turn: every one was already there, and the list's
			// length matches TotalNoOfChocolate.
			Assert.True(after.Length == L.TotalNoOfChocolate && after.All(before.Contains));
			Paint(game, 1, 1, 3, 1, 2, 0);
			Assert.IsType<Jelly3>(C(2, 2).content);
			// Blue moved into (2,1) completes row 1 columns 1–3; (2,2) shares a side with it and
			// loses its Jelly3, while (4,2) shares none and keeps its Jelly4.
			Swap(game, 2, 0, 2, 1);
			Assert.False(C(2, 2).content is Jelly3);
			Assert.IsType<Jelly4>(C(4, 2).content);
		}
	}

	/// <summary>A candy pressed, held and let go without a drag is only selected: no move was tried, so the hint's
	/// idle time counts from the press.</summary>
	[Fact]
	public void AHeldAndReleasedCandyIsOnlySelectedAndTheHintTimeCountsFromThePress()
	{
		using (TestGame game = new TestGame(false))
		{
			Open(game, 1);
			Paint(game, 1, 4, 2, 4, 3, 5);
			Vector3 still = C(0, 0).candy.transform.localScale;
			CandyObject held = C(5, 5).candy;
			// The press goes straight to the touch component and the release through SendMessage,
			// four seconds apart.
			held.GetComponent<CandyObjectTouch>().OnMouseDown();
			Player.Run(4f);
			held.gameObject.SendMessage("OnMouseUp");
			Assert.Same(held, L.selectedCandy);
			// This is 5.5 seconds from the press but only 1.5 from the release; the next test
			// shows no hint after 3 idle seconds, so a pulse here means the idle time counted from
			// the press.
			Player.Run(1.5f);
			Assert.NotEqual(still, C(3, 5).candy.transform.localScale);
			Assert.Empty(Player.Exceptions);
		}
	}

	[Fact]
	public void AHintShowsAfterIdleTimeInputIsLockedWhileTheBoardMovesAndAStuckBoardIsShuffled()
	{
		using (TestGame game = new TestGame(false))
		{
			Open(game, 1);
			Paint(game, 1, 4, 2, 4, 3, 5);
			// (0,0) is not part of the move, so its scale is the resting one.
			Vector3 still = C(0, 0).candy.transform.localScale;
			Player.Run(3f);
			Assert.Equal(still, C(3, 5).candy.transform.localScale);
			Player.Run(3f);
			// No hint after 3 idle seconds, then one after 6, pulsing both candies of the move at
			// (3,4) and (3,5).
			Assert.NotEqual(still, C(3, 5).candy.transform.localScale);
			Assert.NotEqual(still, C(3, 4).candy.transform.localScale);
			GameStart.Tap(C(3, 4).candy.gameObject);
			GameStart.Tap(C(3, 5).candy.gameObject);
			// Input is locked right after the swap, and a tap made then selects nothing.
			Assert.True(L.IsInputLocked());
			CandyObject a = C(5, 5).candy;
			GameStart.Tap(a.gameObject);
			Assert.Null(L.selectedCandy);
			Assert.True(game.RunUntil(() => L.IsReady(), 10f));
			// Repaint's pattern leaves the board stuck; the settle that follows must replace every
			// candy while moves stays at 1.
			Repaint();
			CandyObject[] stuck = L.cells.Cast<Cell>().Select(x => x.candy).ToArray();
			Settle(game);
			Assert.Equal(1, (int)L.moves);
			// An empty intersection with the snapshot means no candy object of the stuck board
			// survived the shuffle.
			Assert.Empty(L.cells.Cast<Cell>().Select(x => x.candy).Intersect(stuck));
		}
	}

}
