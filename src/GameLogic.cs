using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Runs one level: builds the cells from The.level, takes swaps, drops and refills the candies,
/// keeps the lock counters the candies use, counts moves, time and targets, casts boosters, offers
/// hints, shuffles a stuck board, and ends the level with a win or a loss.
/// </summary>
public class GameLogic : MonoBehaviour
{
	public struct XY
	{
		public int x;
		public int y;

		public XY(int x, int y)
		{
			this.x = x;
			this.y = y;
		}
	}

	/// <summary>
	/// The four orthogonal neighbours: up, right, down, left.
	/// </summary>
	public static readonly XY[] Neighbours = { new XY(0, -1), new XY(1, 0), new XY(0, 1), new XY(-1, 0) };

	private const float SettleTime = 0.3f;
	private const float HintDelay = 5f;
	private const float TimeFreezeDuration = 10f;
	private const int BoosterMoves = 5;
	private const int BoosterTime = 10;

	public Transform Board;
	public Corners corners;

	[NonSerialized]
	public Cell[,] cells;
	public int? tutorialStep;
	public CandyObject selectedCandy { get; set; }
	public GameObject selection { get; set; }

	public pint score = 0;
	public pint moves = 0;
	public pint MoveLimit = 0;
	public int TotalNoOfPyramids { get; set; }
	public int TotalNoOfJellies { get; set; }
	public int TotalNoOfChocolate { get; set; }
	public int TotalNoOfMovingJellies { get; set; }

	/// <summary>
	/// Seconds played in a time level; AddTime raises the limit instead.
	/// </summary>
	public float timeSpent;
	public float bonusTime;

	/// <summary>
	/// The level played is the one chosen (The.level), also for a board that never starts.
	/// </summary>
	private LevelConfig level
	{
		get { return The.level; }
	}
	private bool started;
	private bool gameOver;
	private int lockCount;
	private int fallLockCount;
	private int inputBlockCount;
	private int comboCounter;
	private int matchesThisTurn;
	private bool turnInProgress;
	private float lastActivity;
	private float hintTimer;
	private List<CandyObject> hint = new List<CandyObject>();
	private float freezeUntil;
	private float chocolateTimer;
	private SpellKind pendingBooster = SpellKind.None;
	private int usedBoosters;
	private int[] targetsLeft = new int[0];
	private Queue<ItemGeneratorConfig> generatorQueue = new Queue<ItemGeneratorConfig>();
	private int readyFrame = -1;
	private bool readyValue;
	private ScorePanel scorePanel;
	private MovesPanel movesPanel;
	private TimePanel timePanel;
	private TimeMovesPanel timeMovesPanel;
	private int shownScore = -1;
	private int shownMoves = -1;
	private int shownSeconds = -1;
	private Dictionary<ColorKind, AccumulatedNumber> scoreNumbers = new Dictionary<ColorKind, AccumulatedNumber>();

	void Awake()
	{
		The.gameLogic = this;
		// The scene may hold these on other objects; a bare scene gets them here.
		if (FindObjectOfType(typeof(GamePrefabs)) == null)
		{
			gameObject.AddComponent<GamePrefabs>();
		}
		if (FindObjectOfType(typeof(SoundFxManager)) == null)
		{
			gameObject.AddComponent<SoundFxManager>();
		}
		if (FindObjectOfType(typeof(GameGui)) == null)
		{
			gameObject.AddComponent<GameGui>();
		}
		if (Board == null)
		{
			Board = new GameObject("Board").transform;
			Board.parent = transform;
		}
	}

	void Start()
	{
		Board.localScale = Vector3.one * GameGui.instance.boardScale;
		MoveLimit = level.MoveLimit;
		targetsLeft = new int[level.TargetCandies.Count];
		for (int i = 0; i < targetsLeft.Length; i++)
		{
			targetsLeft[i] = level.TargetCandies[i].Count;
		}
		tutorialStep = level.tutorial != null && level.tutorial.Count > 0 ? (int?)0 : null;
		BuildBoard();
		started = true;
		ResetLoseTimer();
		StartHud();
		if (PrefabLibrary.GetPopup(typeof(MissionPopup), true) != null)
		{
			MissionPopup.ShowPopup(level, ShowTutorialScreen);
		}
		else
		{
			ShowTutorialScreen();
		}
	}

	//--------------------------------------------------------------------------
	// HUD
	//--------------------------------------------------------------------------

	/// <summary>
	/// The scene's panels: moves for a move level, time for a time level, both for a level with
	/// both limits; the stars start unlit.
	/// </summary>
	private void StartHud()
	{
		ProgressLogic.gotStar1.Remove(level);
		ProgressLogic.gotStar2.Remove(level);
		ProgressLogic.gotStar3.Remove(level);
		scorePanel = (ScorePanel)FindObjectOfType(typeof(ScorePanel));
		movesPanel = (MovesPanel)FindObjectOfType(typeof(MovesPanel));
		timePanel = (TimePanel)FindObjectOfType(typeof(TimePanel));
		timeMovesPanel = (TimeMovesPanel)FindObjectOfType(typeof(TimeMovesPanel));
		bool moveLevel = level.MoveLimit > 0;
		bool timeLevel = level.TimeLimit > 0;
		ShowPanel(movesPanel, moveLevel && !timeLevel);
		ShowPanel(timePanel, timeLevel && !moveLevel);
		ShowPanel(timeMovesPanel, moveLevel && timeLevel);
		SyncHud();
	}

	private static void ShowPanel(MonoBehaviour panel, bool show)
	{
		if (panel != null)
		{
			panel.gameObject.SetActive(show);
		}
	}

	/// <summary>
	/// Refreshes the panels whose number changed: score and stars, moves left, seconds left.
	/// </summary>
	private void SyncHud()
	{
		if (level.TimeLimit > 0)
		{
			int seconds = Mathf.Max(0, (int)Math.Ceiling(GetTimeLeft()));
			if (seconds != shownSeconds)
			{
				shownSeconds = seconds;
				if (scorePanel != null)
				{
					scorePanel.SyncTime(seconds);
				}
				if (timePanel != null && timePanel.gameObject.activeSelf)
				{
					timePanel.Sync();
				}
			}
		}
		else if ((int)score != shownScore && scorePanel != null)
		{
			shownScore = score;
			scorePanel.Sync();
		}
		int movesLeft = (int)MoveLimit - (int)moves;
		if (movesLeft != shownMoves)
		{
			shownMoves = movesLeft;
			if (movesPanel != null && movesPanel.gameObject.activeSelf)
			{
				movesPanel.Sync();
			}
			if (timeMovesPanel != null && timeMovesPanel.gameObject.activeSelf)
			{
				timeMovesPanel.Sync();
			}
		}
	}

	void OnDestroy()
	{
		if (The.gameLogic == this)
		{
			The.gameLogic = null;
		}
	}

	//--------------------------------------------------------------------------
	// board
	//--------------------------------------------------------------------------

	private void BuildBoard()
	{
		int rows = level.numberOfRows;
		int columns = level.numberOfColumns;
		cells = new Cell[rows, columns];
		for (int r = 0; r < rows; r++)
		{
			for (int c = 0; c < columns; c++)
			{
				cells[r, c] = new Cell(c, r);
			}
		}
		foreach (Cell cell in cells)
		{
			cell.PostInitialize();
		}
		foreach (Cell cell in cells)
		{
			cell.IsGenerator = IsGenerator(cell);
		}
		// The kinds whose colour is drawn until none lines up (Normal to Fantik) come last, so that
		// they see every other start item.
		foreach (Cell cell in cells.Cast<Cell>().OrderBy(c => c.cellConfig.startColor == ColorKind.Random && c.cellConfig.startItem <= ItemKind.Fantik))
		{
			CellConfig config = cell.cellConfig;
			if (cell.candy == null && cell.CanFill() && config.startItem != ItemKind.None)
			{
				cell.FillCandy(null, null, config.startItem, config.startColor == ColorKind.Random ? (ColorKind?)null : config.startColor, true, config);
			}
		}
		FillCorners();
		SetupTutorial();
	}

	/// <summary>
	/// AutoDetect: a playable cell that no other cell or teleport drops into.
	/// </summary>
	private bool IsGenerator(Cell cell)
	{
		switch (cell.cellConfig.generator)
		{
			case GeneratorState.ForceEnabled:
				return true;
			case GeneratorState.ForceDisabled:
				return false;
		}
		if (!cell.cellConfig.isAvalable || (cell.teleportsToHere != null && cell.teleportsToHere.Count > 0))
		{
			return false;
		}
		foreach (Cell other in cells)
		{
			if (other.Down == cell && other.cellConfig.isAvalable)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Corner pieces on the grid vertices; with no pieces set, one blank piece per kind of vertex
	/// (none where no cell or every cell around is playable).
	/// </summary>
	private void FillCorners()
	{
		if (corners == null || corners.corners == null || corners.corners.Length < 16)
		{
			corners = new Corners { fillKind = CornerFillKind.Random, corners = new Corner[16] };
			for (int i = 0; i < 16; i++)
			{
				GameObject piece = null;
				if (i != 0 && i != 15)
				{
					piece = new GameObject("Corner" + i);
					piece.transform.parent = transform;
					piece.SetActive(false);
				}
				corners.corners[i] = new Corner { variants = new GameObject[] { piece } };
			}
		}
		corners.FillCorners(level.numberOfColumns, level.numberOfRows,
			(c, r) => GetCell(c, r) != null && GetCell(c, r).cellConfig.isAvalable,
			(c, r, prefab) => AddChild(prefab, Cell.GetTargetPosition(c, r) + new Vector3(-0.5f, 0.5f, 0.5f)));
	}

	public Cell GetCell(int column, int row)
	{
		if (cells == null || row < 0 || column < 0 || row >= cells.GetLength(0) || column >= cells.GetLength(1))
		{
			return null;
		}
		return cells[row, column];
	}

	/// <summary>
	/// A shown copy of the prefab on the board at that local position; null for no prefab.
	/// </summary>
	public GameObject AddChild(GameObject prefab, Vector3 localPosition)
	{
		if (prefab == null)
		{
			return null;
		}
		GameObject go = (GameObject)Instantiate(prefab);
		go.name = prefab.name;
		go.transform.parent = Board;
		go.transform.localPosition = localPosition;
		go.transform.localScale = prefab.transform.localScale;
		go.SetActive(true);
		return go;
	}

	public Vector3 GetGlobalPositionFromLocal(Vector3 local)
	{
		return Board.TransformPoint(local);
	}

	//--------------------------------------------------------------------------
	// locks
	//--------------------------------------------------------------------------

	public void Lock()
	{
		lockCount++;
		readyFrame = -1;
	}

	public void Unlock()
	{
		lockCount = Math.Max(0, lockCount - 1);
		readyFrame = -1;
	}

	public bool IsUnlocked()
	{
		return lockCount == 0;
	}

	public void LockFall()
	{
		fallLockCount++;
		readyFrame = -1;
	}

	public void UnlockFall()
	{
		fallLockCount = Math.Max(0, fallLockCount - 1);
		readyFrame = -1;
	}

	public void BlockInput()
	{
		inputBlockCount++;
	}

	public void UnblockInput()
	{
		inputBlockCount = Math.Max(0, inputBlockCount - 1);
	}

	public bool IsInputLocked()
	{
		return !started || gameOver || inputBlockCount > 0 || !IsReady();
	}

	/// <summary>
	/// Nothing locked, every candy standing in its cell and nothing left to fall or to refill.
	/// </summary>
	public bool IsReady()
	{
		if (readyFrame == Time.frameCount)
		{
			return readyValue;
		}
		readyValue = ComputeReady();
		readyFrame = Time.frameCount;
		return readyValue;
	}

	private bool ComputeReady()
	{
		if (!started || lockCount > 0 || fallLockCount > 0)
		{
			return false;
		}
		foreach (Cell cell in cells)
		{
			CandyObject candy = cell.candy;
			if (candy == null)
			{
				if (cell.IsGenerator && cell.CanMove())
				{
					return false;
				}
				continue;
			}
			if (candy.Cell != cell)
			{
				continue;
			}
			if (!candy.Ready || candy.IsLocked() || candy.needToKill || candy.CanFallDown() || candy.CanFallDiagonal())
			{
				return false;
			}
		}
		return true;
	}

	//--------------------------------------------------------------------------
	// loop
	//--------------------------------------------------------------------------

	void Update()
	{
		if (!started || gameOver)
		{
			return;
		}
		bool paused = IngamePopup.PopupsShown();
		if (level.TimeLimit > 0 && !paused && Time.time >= freezeUntil)
		{
			timeSpent += Time.deltaTime;
		}
		SyncHud();
		if (fallLockCount == 0)
		{
			Fall();
		}
		if (level.IsChocolateTimer && !paused)
		{
			chocolateTimer += Time.deltaTime;
			if (chocolateTimer >= level.ChocolateSpawnDelay && IsReady())
			{
				chocolateTimer = 0;
				Chocolate.SpawnChocolate();
			}
		}
		if (!IsReady())
		{
			ResetLoseTimer();
			return;
		}
		if (Time.time - lastActivity < SettleTime)
		{
			return;
		}
		if (turnInProgress)
		{
			EndTurn();
		}
		else if (!HasPossibleMove())
		{
			Shuffle();
		}
		CheckGameEnd();
		if (!gameOver && !paused && inputBlockCount == 0)
		{
			hintTimer += Time.deltaTime;
			if (hintTimer >= HintDelay && hint.Count == 0)
			{
				ShowHint();
			}
		}
	}

	/// <summary>
	/// Moves every standing candy that can fall, straight first and then diagonally, and drops a
	/// new item into every empty generator.
	/// </summary>
	private void Fall()
	{
		int rows = cells.GetLength(0);
		int columns = cells.GetLength(1);
		for (int r = rows - 1; r >= 0; r--)
		{
			for (int c = 0; c < columns; c++)
			{
				CandyObject candy = cells[r, c].candy;
				if (candy != null && candy.Cell == cells[r, c] && candy.IsUnlockedAndReadyInProgress() && candy.CanFallDown())
				{
					candy.CheckFallDown();
					ResetLoseTimer();
				}
			}
		}
		for (int r = rows - 1; r >= 0; r--)
		{
			for (int c = 0; c < columns; c++)
			{
				CandyObject candy = cells[r, c].candy;
				if (candy != null && candy.Cell == cells[r, c] && candy.IsUnlockedAndReadyInProgress() && !candy.CanFallDown() && candy.CanFallDiagonal())
				{
					if (candy.CheckFallDiagonal())
					{
						ResetLoseTimer();
					}
				}
			}
		}
		foreach (Cell cell in cells)
		{
			if (cell.IsGenerator && cell.candy == null && cell.CanMove())
			{
				Generate(cell);
			}
		}
	}

	/// <summary>
	/// The new item starts one cell against the gravity and drops in: the next item the level's
	/// generator rules owe, else a random normal candy.
	/// </summary>
	private void Generate(Cell cell)
	{
		int dx, dy;
		cell.cellConfig.gravity.GetOffset(out dx, out dy);
		ItemKind kind = ItemKind.Normal;
		ColorKind? color = null;
		if (generatorQueue.Count > 0)
		{
			ItemGeneratorConfig item = generatorQueue.Dequeue();
			kind = item.ItemKind;
			color = item.ColorKind == ColorKind.Random ? (ColorKind?)null : item.ColorKind;
		}
		// A bonus booster gives the booster that the generator cell names.
		cell.FillCandy(-dx, -dy, kind, color, true, kind == ItemKind.BonusBooster ? cell.cellConfig : null);
		ResetLoseTimer();
	}

	/// <summary>
	/// Once the board has settled after a move: chocolate spreads, moving jellies move, the
	/// tutorial goes on and generator rules queue their items.
	/// </summary>
	private void EndTurn()
	{
		turnInProgress = false;
		Chocolate.CheckChocolate();
		MovingJelly.CheckMovingJelly();
		foreach (ItemGeneratorConfig item in level.ItemGenerator)
		{
			if (item.Interval > 0 && (int)moves % item.Interval == 0)
			{
				for (int i = 0; i < item.Count; i++)
				{
					generatorQueue.Enqueue(item);
				}
			}
		}
		ResetLoseTimer();
	}

	//--------------------------------------------------------------------------
	// moves
	//--------------------------------------------------------------------------

	/// <summary>
	/// Swaps two neighbouring candies when either accepts the swap: they fly into each other's
	/// cell, a special pair fires at once, and the move is counted. Otherwise nothing moves.
	/// </summary>
	public bool Swap(CandyObject a, CandyObject b)
	{
		if (a == null || b == null || a == b || a.Cell == null || b.Cell == null || IsInputLocked())
		{
			return false;
		}
		if (Math.Abs(a.Cell.column - b.Cell.column) + Math.Abs(a.Cell.row - b.Cell.row) != 1)
		{
			return false;
		}
		if (!a.CanMoveUser() || !b.CanMoveUser() || !(a.CanSwap(b) || b.CanSwap(a)))
		{
			return false;
		}
		CancelHint();
		Cell cellA = a.Cell;
		Cell cellB = b.Cell;
		matchesThisTurn = 0;
		a.ClearCell();
		b.ClearCell();
		a.SetCell(cellB, null, false, true);
		b.SetCell(cellA, null, false, true);
		moves = moves + 1;
		timeSpent -= level.addTimeForEveryMove;
		turnInProgress = true;
		if (!a.ActivateOnSwap(b))
		{
			b.ActivateOnSwap(a);
		}
		NextTutorialStep();
		ResetLoseTimer();
		ResetHintTimer();
		return true;
	}

	/// <summary>
	/// Swaps the two candies' cells without moving them, for a trial; a second call undoes it.
	/// </summary>
	public void SwapCandyTemp(CandyObject a, CandyObject b)
	{
		Cell cellA = a.Cell;
		Cell cellB = b.Cell;
		a.Cell = cellB;
		b.Cell = cellA;
		cellA.candy = b;
		cellB.candy = a;
	}

	/// <summary>
	/// A booster waiting for its target takes the tap.
	/// </summary>
	public bool CustomTouch(CandyObject candy)
	{
		if (pendingBooster == SpellKind.None || candy == null || candy.Cell == null)
		{
			return false;
		}
		Cell cell = candy.Cell;
		// The booster's matches start their own chain, not the last move's.
		matchesThisTurn = 0;
		switch (pendingBooster)
		{
			case SpellKind.Joker:
				candy.KillSilent(true, false);
				cell.AddJokerCandy();
				break;
			case SpellKind.Mega:
				candy.KillSilent(true, false);
				cell.AddMegaCandy(null, false);
				break;
			case SpellKind.Killer:
				cell.ActivateKiller();
				break;
		}
		pendingBooster = SpellKind.None;
		ResetLoseTimer();
		return true;
	}

	public void CastBooster(SpellKind kind)
	{
		if (!started || gameOver)
		{
			return;
		}
		if (GlobalLogic.GetBoosterCount(kind) <= 0)
		{
			Debug.LogWarning("No booster " + kind);
			return;
		}
		GlobalLogic.AddBoosterCount(kind, -1);
		usedBoosters++;
		switch (kind)
		{
			case SpellKind.TimeFreeze:
				freezeUntil = Time.time + TimeFreezeDuration;
				break;
			case SpellKind.Shuffle:
				Shuffle();
				break;
			case SpellKind.Joker:
			case SpellKind.Mega:
			case SpellKind.Killer:
				pendingBooster = kind;
				break;
			case SpellKind.AddMoves:
				AddMoves(BoosterMoves);
				break;
			case SpellKind.AddTime:
				AddTime(BoosterTime);
				break;
		}
	}

	/// <summary>
	/// Every candy that may be replaced gets a new colour (never an instant line); the settled
	/// board is shuffled again until a move exists.
	/// </summary>
	public void Shuffle()
	{
		foreach (Cell cell in cells)
		{
			if (cell.CanShuffle() && cell.candy.ReplaceOnShuffle())
			{
				Cell target = cell;
				cell.candy.KillSilent(true, false);
				target.AddRandomColorCandy(c => target.AddNormalCandy(c, null, null), null);
			}
		}
		ResetLoseTimer();
	}

	private bool HasPossibleMove()
	{
		return FindMove(false).Count > 0;
	}

	/// <summary>
	/// The pair of neighbours that may swap, best estimated first when asked.
	/// </summary>
	private List<CandyObject> FindMove(bool best)
	{
		var result = new List<CandyObject>();
		int bestScore = -1;
		foreach (Cell cell in cells)
		{
			CandyObject a = cell.candy;
			if (a == null || a.Cell != cell || !a.CanMoveUser())
			{
				continue;
			}
			for (int i = 1; i <= 2; i++)
			{
				CandyObject b = a.GetNeighbour(Neighbours[i].x, Neighbours[i].y);
				if (b == null || b.Cell == null || !b.CanMoveUser() || !(a.CanSwap(b) || b.CanSwap(a)))
				{
					continue;
				}
				if (!best)
				{
					return new List<CandyObject> { a, b };
				}
				int estimation = Math.Max(a.GetSwapEstimation(b), b.GetSwapEstimation(a));
				if (estimation > bestScore)
				{
					bestScore = estimation;
					result = new List<CandyObject> { a, b };
				}
			}
		}
		return result;
	}

	private void ShowHint()
	{
		hint = FindMove(true);
		foreach (CandyObject candy in hint)
		{
			candy.Animate();
		}
	}

	public void CancelHint()
	{
		foreach (CandyObject candy in hint)
		{
			if (candy != null)
			{
				candy.StopAnimating();
			}
		}
		hint.Clear();
		hintTimer = 0;
	}

	public void ResetHintTimer()
	{
		hintTimer = 0;
	}

	public void ResetLoseTimer()
	{
		lastActivity = Time.time;
		readyFrame = -1;
	}

	private void NextTutorialStep()
	{
		if (!tutorialStep.HasValue)
		{
			return;
		}
		tutorialStep = tutorialStep.Value + 1 < level.tutorial.Count ? (int?)(tutorialStep.Value + 1) : null;
		SetupTutorial();
		ShowTutorialScreen();
	}

	/// <summary>
	/// The guided step's hint screen, once the mission popup has closed and after each step's move;
	/// it replaces the previous one, which closes when no step or no kind is left. A level that has ended shows none.
	/// </summary>
	private void ShowTutorialScreen()
	{
		if (The.gameLogic != this || gameOver)
		{
			return;
		}
		TutorialKind kind = tutorialStep.HasValue ? level.tutorial[tutorialStep.Value].tutorialKind : TutorialKind.None;
		if (kind == TutorialKind.None)
		{
			TutorialScreen.CloseTutorialPopup();
		}
		else
		{
			TutorialScreen.ShowPopup(kind, Vector2.zero);
		}
	}

	private void SetupTutorial()
	{
		foreach (Cell cell in cells)
		{
			cell.SetupTutorial();
		}
	}

	//--------------------------------------------------------------------------
	// events from the candies
	//--------------------------------------------------------------------------

	public int GenerateComboId()
	{
		return ++comboCounter;
	}

	public ColorKind GetRandomColor()
	{
		int colours = Mathf.Clamp(level.numberOfColours, 4, 6);
		return (ColorKind)UnityEngine.Random.Range(1, colours + 1);
	}

	/// <summary>
	/// A colour that a harvest target asks for, else any colour.
	/// </summary>
	public ColorKind GetRandomHarvestColor()
	{
		var colours = new List<ColorKind>();
		foreach (ItemCount target in level.TargetCandies)
		{
			if (target.ItemKind == ItemKind.Harvest && target.Color != ColorKind.Random)
			{
				colours.Add(target.Color);
			}
		}
		return colours.Count > 0 ? colours[UnityEngine.Random.Range(0, colours.Count)] : GetRandomColor();
	}

	/// <summary>
	/// Each match of a move scores more than the one before it: ×1, ×2, … up to ×5.
	/// </summary>
	public void AddScore(int value, GameObject source, ColorKind color)
	{
		matchesThisTurn++;
		AddScoreNoMult(value * Mathf.Min(matchesThisTurn, 5), source, color);
	}

	public void AddScoreNoMult(int value, GameObject source, ColorKind color, bool showScore = false)
	{
		score = score + value;
		if (showScore)
		{
			ShowScore(value, source, color);
		}
	}

	/// <summary>
	/// A burned item's score floats up from it; the scores of one colour add up in one number while
	/// it lives (a second after its last addition), which moves to the latest item.
	/// </summary>
	private void ShowScore(int value, GameObject source, ColorKind color)
	{
		if (source == null || GamePrefabs.instance == null || GamePrefabs.instance.scoreTextPrefab == null)
		{
			return;
		}
		AccumulatedNumber number;
		if (!scoreNumbers.TryGetValue(color, out number) || number == null || number.IsExpired())
		{
			GameObject go = NGUITools.AddChild(GuiBase.GetPopupParent(), GamePrefabs.instance.scoreTextPrefab);
			go.SetActive(true);
			TextAnimation text = go.GetComponent<TextAnimation>();
			text.onFinished = () => Destroy(go);
			text.SetColor((int)color);
			text.StartAnimation();
			number = scoreNumbers[color] = go.GetComponent<AccumulatedNumber>();
		}
		number.Add(value);
		number.UpdatePosition(source.transform.position);
	}

	public void AddTime(int seconds)
	{
		bonusTime += seconds;
	}

	public void AddMoves(int count)
	{
		MoveLimit = MoveLimit + count;
	}

	public void OnCreateCandy(CandyObject candy)
	{
		ResetLoseTimer();
	}

	public void OnDestroyCandy(CandyObject candy)
	{
		if (hint.Contains(candy))
		{
			CancelHint();
		}
		ResetLoseTimer();
	}

	public void OnHarvestCollected(CandyObject candy)
	{
		for (int i = 0; i < targetsLeft.Length; i++)
		{
			if (targetsLeft[i] > 0 && candy.Fit(level.TargetCandies[i]))
			{
				targetsLeft[i]--;
				break;
			}
		}
		ResetLoseTimer();
	}

	public void OnNeighbourKilled(int column, int row, int comboId)
	{
		foreach (XY xy in Neighbours)
		{
			Cell cell = GetCell(column + xy.x, row + xy.y);
			if (cell != null)
			{
				cell.OnNeighbourKilled(comboId);
			}
		}
		ResetLoseTimer();
	}

	public void CheckJelly()
	{
		ResetLoseTimer();
	}

	//--------------------------------------------------------------------------
	// end of the level
	//--------------------------------------------------------------------------

	private bool IsTargetReached()
	{
		switch (level.WinCondition)
		{
			case WinCondition.ClearJelly:
				return TotalNoOfJellies <= 0 && TotalNoOfMovingJellies <= 0;
			case WinCondition.ClearChocolate:
				return TotalNoOfChocolate <= 0;
			case WinCondition.ClearCakes:
				return TotalNoOfPyramids <= 0;
			case WinCondition.CollectTargetItems:
				foreach (int left in targetsLeft)
				{
					if (left > 0)
					{
						return false;
					}
				}
				return true;
			default:
				return false;
		}
	}

	public float GetTimeLeft()
	{
		return level.TimeLimit + bonusTime - timeSpent;
	}

	/// <summary>
	/// Checked on a settled board: the target wins at once; out of moves or time a score level
	/// wins with the first star's score, any other level is lost.
	/// </summary>
	private void CheckGameEnd()
	{
		if (gameOver)
		{
			return;
		}
		if (IsTargetReached())
		{
			Win();
			return;
		}
		LostCondition? lost = null;
		if (level.MoveLimit > 0 && (int)moves >= (int)MoveLimit)
		{
			lost = LostCondition.MovesOut;
		}
		else if (level.TimeLimit > 0 && GetTimeLeft() <= 0)
		{
			lost = LostCondition.TimeOut;
		}
		if (lost == null)
		{
			return;
		}
		if (level.WinCondition == WinCondition.Score && (int)score >= level.GetNeededScoreFor(1))
		{
			Win();
		}
		else
		{
			Lose(lost.Value);
		}
	}

	private void Win()
	{
		gameOver = true;
		CancelHint();
		TutorialScreen.CloseTutorialPopup();
		Report(true, "win");
		ProgressLogic.SaveLevelResult(level, score);
		SyncHud();
		WinLevelPopup.ShowPopup(ScenesLogic.QuitGame);
	}

	/// <summary>
	/// Ends the level as lost: a life goes, the lives popup follows, then after (or the lose
	/// popup). Quitting a level already over only leaves it.
	/// </summary>
	public void Lose(LostCondition reason, Action after = null)
	{
		if (gameOver)
		{
			if (reason == LostCondition.ManualLost)
			{
				(after ?? ScenesLogic.QuitGame)();
			}
			return;
		}
		gameOver = true;
		CancelHint();
		TutorialScreen.CloseTutorialPopup();
		Report(false, reason.ToString());
		SyncHud();
		Wealth.LoseLife();
		LiveLostPopup.ShowPopup(reason, after);
	}

	private void Report(bool win, string comment)
	{
		// Before a win is saved: whether the level was won before.
		LevelStat.CollectLevelStat(score, win ? ProgressLogic.GetStars(level, score) : 0, comment, win, ProgressLogic.GetLevelScores(level.Campaign, level.Index) > 0, usedBoosters);
		Integration.ReportLevelDone(level, win, score);
	}
}
