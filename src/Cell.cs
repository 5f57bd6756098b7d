/*
 * Models one square of the board. The constructor reads the cell's settings from the level and
 * places the background and any layers (jelly kinds, creme, chocolate, moving jelly, cage,
 * collector), and FillCandy and the Add methods build candies on request. Layers live in separate
 * fields (content, chocolate, movingJelly, cage), and the query and event methods check them in a
 * fixed priority order. Once every cell exists, PostInitialize must run so that Down can point at
 * another cell: either the teleport target or the next open cell along the gravity direction. The
 * tutorial step held by the game logic narrows which cells count as visible and movable.
 */
using System;
using System.Collections;
using UnityEngine;

public class Cell
{
    /// <summary>
    /// Settings read from the level at construction; every check below takes its kind,
    /// availability, gravity and teleport data from here.
    /// </summary>
    internal CellConfig cellConfig;
    internal int column;
    internal int row;
    /// <summary>
    /// World position of the cell's centre, from GetTargetPosition. New objects are placed here
    /// unless a spawn position is passed in.
    /// </summary>
    internal Vector3 position;
    internal CandyObject candy;
    /// <summary>
    /// The jelly or creme layer. Chocolate and moving jelly have their own fields, so one cell can
    /// hold several layers at once.
    /// </summary>
    internal CellContent content;
    private GameObject cageObject;
    /// <summary>
    /// True while a cage object sits on the cell. A cage blocks moves and takes the first hit
    /// before any layer beneath it.
    /// </summary>
    internal bool cage;
    public Chocolate chocolate;
    public MovingJelly movingJelly;
    internal bool collector;

    public int fallCounter;

    /// <summary>
    /// Cell that candies leave toward, set by FillNeighbours; null when nothing usable lies ahead.
    /// </summary>
    public Cell Down;

    public bool IsGenerator;
    /// <summary>
    /// Teleport entrances whose Down is this cell; stays null until the first one registers.
    /// </summary>
    public ArrayList teleportsToHere;

    private GameObject tutorialFade;

    /// <summary>
    /// Background and layers are built only for available cells. An unavailable cell still gets its
    /// config and position, so gravity scans and neighbour lookups can read it. Links to other
    /// cells wait for PostInitialize.
    /// </summary>
    public Cell(int column, int row)
    {
        this.column = column;
        this.row = row;
        cellConfig = The.level.GetCell(column, row);
        position = GetTargetPosition(column, row);
        if (cellConfig.isAvalable)
        {
            var prefab = GamePrefabs.instance.playingObjectBackPrefab[UnityEngine.Random.Range(0, GamePrefabs.instance.playingObjectBackPrefab.Length)];
            // z + 1 puts the background one unit behind the cell's own depth.
            var o = The.gameLogic.AddChild(prefab, position + new Vector3(0,0,1));
            o.AddComponent<PlaygroundBack>();

            FillContent();
        }
    }

    public bool IsAvailable()
    {
        // Outside a tutorial only the config counts. During a step, the step's grid must also mark
        // this cell as movable.
        return cellConfig.isAvalable && 
               (!The.gameLogic.tutorialStep.HasValue || 
                The.level.tutorial[The.gameLogic.tutorialStep.Value].rows[row].cells[column].canMove);
    }

    public bool IsVisible()
    {
       return !The.gameLogic.tutorialStep.HasValue || 
              The.level.tutorial[The.gameLogic.tutorialStep.Value].rows[row].cells[column].isVisible;
    }

    private void FillContent()
    {
        // The config's kind yields at most one layer. Cage and collector below are separate flags
        // and can sit on top of any kind.
        switch (cellConfig.cellKind)
        {
            case CellKind.Jelly:
                AddJelly();
                break;

            case CellKind.Jelly2:
                AddJelly2();
                break;

            case CellKind.Jelly3:
                AddJelly3();
                break;

			case CellKind.Jelly4:
				AddJelly4();
				break;

			case CellKind.Creme:
                AddCreme();
                break;

            case CellKind.Chocolate:
                AddChocolate();
                break;

            case CellKind.MovingJelly:
                AddMovingJelly();
                break;
        }

        if (cellConfig.cage)
        {
            AddCage();
        }

        if (cellConfig.collector)
        {
            AddCollector();
        }
    }

    /// <summary>
    /// Puts the entrance marker here and the exit marker on the target. If the target is missing or
    /// unavailable, only an error is logged and the entrance stays.
    /// </summary>
    private void AddTeleports()
    {
        AddTeleportEntrance();
        
        var target = GetTeleportTarget();
        if (target != null)
        {
            target.AddTeleportExit();
        } else
        {
            Debug.LogError("Invalid teleport exit in " + cellConfig.teleport);
        }
    }

    private void AddTeleportEntrance()
    {
        GameObject tin = The.gameLogic.AddChild(GamePrefabs.instance.teleportIn, position);
        if (tin == null)
        {
            Debug.LogError("Teleport Enterance not found!");
        }
    }

    private void AddTeleportExit()
    {
        GameObject tout = The.gameLogic.AddChild(GamePrefabs.instance.teleportOut, position);
        if (tout == null)
        {
            Debug.LogError("Teleport Exit not found!");
        }
    }

    public override string ToString()
    {
        return string.Format("{0}x{1}", column, row);
    }

    public CandyObject GetNeighbour(int dx, int dy)
    {
        // Offsets are relative to this cell. The result is null past the grid edge or when that
        // cell holds no candy.
        Cell targetCell = The.gameLogic.GetCell(column + dx, row + dy);
        
        return targetCell != null ? targetCell.candy : null;
    }

    public static Vector3 GetTargetPosition(int column, int row)
    {
        // Centres the grid on the origin, one unit per cell. With 9 columns, column 0 gives x = 0
        // - 8 * 0.5 = -4, and column 8 gives 4. Rows are negated so row 0 is at the top, and z = y
        // / 100 gives each row its own small depth.
        float xp = column - (The.level.numberOfColumns - 1) * 0.5f;
        float yp = -(row - (The.level.numberOfRows - 1) * 0.5f);
        return new Vector3(xp, yp, yp / 100);
    }

    public void FillCandy(int? offsetX, int? offsetY, ItemKind kind, ColorKind? color, bool silent, CellConfig initialConfig = null)
    {
        // Stays null when neither offset is given, so each Add method falls back to the cell's own
        // position.
        Vector3? newPosition = null;
        if (offsetX != null || offsetY != null)
        {
            // A missing offset counts as 0. For example, offsetX null and offsetY -1 places the
            // new candy at the spot of the cell one row up (row - 1), which has a higher y.
            newPosition = GetTargetPosition(column + (offsetX.HasValue ? offsetX.Value : 0),
                                            row + (offsetY.HasValue ? offsetY.Value : 0));
        }

        switch (kind)
        {
            case ItemKind.Normal:
                    // Colour-bearing kinds go through AddRandomColorCandy, which may retry with
                    // other colours. The lambda fixes every argument except the colour.
                    AddRandomColorCandy(c => AddNormalCandy(c, newPosition, initialConfig), color);
                break;

            case ItemKind.LineCandy:
                    AddRandomColorCandy(c => AddLineCandy(c, null, newPosition, silent), color);
                break;

            case ItemKind.LineHorizontal:
                    AddRandomColorCandy(c => AddLineCandy(c, LineCandyOrientation.Horizontal, newPosition, silent), color);
                break;

            case ItemKind.LineVertical:
                    AddRandomColorCandy(c => AddLineCandy(c, LineCandyOrientation.Vertical, newPosition, silent), color);
                break;
            
            case ItemKind.Fantik:
                    AddRandomColorCandy(c => AddFantikCandy(c, newPosition, silent), color);
                break;

            case ItemKind.Harvest:
                AddHarvestCandy(color, newPosition);
                break;
            
            case ItemKind.Mega:
                AddMegaCandy(newPosition, silent);
                break;

            case ItemKind.Joker:
                AddJokerCandy(newPosition);
                break;

            case ItemKind.BonusTime:
                // The bonus kinds pass a fixed value on to BonusCandy.ManualStart: 10 here and 5
                // for BonusTurn.
                AddBonusCandy(color, newPosition, initialConfig, ItemKind.BonusTime, 10);
                break;

            case ItemKind.BonusTurn:
                AddBonusCandy(color, newPosition, initialConfig, ItemKind.BonusTurn, 5);
                break;

            case ItemKind.BonusBooster:
                // This path reads initialConfig.bonusBooster, so a BonusBooster item needs
                // initialConfig to be given.
                AddColorlessBonusCandy(newPosition, initialConfig, ItemKind.BonusBooster, initialConfig.bonusBooster, 1);
                break;

            case ItemKind.Cake:
                AddCakeCandy(newPosition);
                break;

            case ItemKind.Dummy:
                AddDummyCandy(newPosition);
                break;

            case ItemKind.None:
                break;

            default:
                Debug.Log("Unknown type " + cellConfig.startItem);
                break;
        }
    }

    public bool CanFill()
    {
        // False for unavailable cells and for the Jelly3, Jelly4 and Chocolate kinds, whose layers
        // report CanMove as false.
        return cellConfig.isAvalable && 
               cellConfig.cellKind != CellKind.Jelly3 &&
			   cellConfig.cellKind != CellKind.Jelly4 &&
			   cellConfig.cellKind != CellKind.Chocolate;
    }
    public void AddMegaCandy(Vector3? newPosition, bool silent)
    {
        var go = The.gameLogic.AddChild(GamePrefabs.instance.universalPlayingObjectPrefab, newPosition ?? position);
        var comp = go.AddComponent<UniversalCandy>();
        comp.ManualStart(this, silent);
    }

    public void AddJokerCandy(Vector3? newPosition = null)
    {
        var go = The.gameLogic.AddChild(GamePrefabs.instance.jokerCandy, newPosition ?? position);
        var comp = go.AddComponent<JokerCandy>();
        comp.ManualStart(this);
    }

    public void AddCakeCandy(Vector3? newPosition)
    {
        var go = The.gameLogic.AddChild(GamePrefabs.instance.GetPrefab(ItemKind.Cake, ColorKind.Random), newPosition ?? position);
        var comp = go.AddComponent<CakeCandy>();
        comp.ManualStart(this);
    }

    public void AddDummyCandy(Vector3? newPosition)
    {
        var prefab = GamePrefabs.instance.GetPrefab(ItemKind.Dummy, ColorKind.Random);
        var go = The.gameLogic.AddChild(prefab, newPosition ?? position);
        if (go != null)
        {
            var comp = go.AddComponent<DummyCandy>();
            comp.ManualStart(this);
        }
        else
        {
            Debug.LogError("Dummy candy not found!");
        }
    }

    public void AddLineCandy(ColorKind? color, LineCandyOrientation? orientation, Vector3? newPosition, bool silent, bool effect = true)
    {
        // A null colour and a null orientation are each drawn at random (orientation with equal
        // odds) before the matching prefab is picked.
        if (color == null)
        {
            color = The.gameLogic.GetRandomColor();
        }

        if (orientation == null)
        {
            orientation = UnityEngine.Random.value < 0.5f ?
                LineCandyOrientation.Horizontal:
                LineCandyOrientation.Vertical;
        }

        GameObject prefab;
        if (orientation == LineCandyOrientation.Horizontal)
        {
            prefab = GamePrefabs.instance.GetPrefab(ItemKind.LineHorizontal, color.Value);
        }
        else
        {
            prefab = GamePrefabs.instance.GetPrefab(ItemKind.LineVertical, color.Value);
        }
        var go = The.gameLogic.AddChild(prefab, newPosition ?? position);
        var comp = go.AddComponent<LineCandy>();
        comp.ManualStart(this, color.Value, orientation.Value, silent, effect);
    }

    /// <summary>
    /// A fixed colour is placed once with no check. Otherwise up to 20 random colours are tried,
    /// and any candy but the last that could burn straight away is thrown out.
    /// </summary>
    public void AddRandomColorCandy(Action<ColorKind?> addCandy, ColorKind? color)
    {
        if (color != null && color.Value != ColorKind.Random)
        {
            addCandy(color);

            return;
        }

        const int maxAttempts = 20;
        for (int i = 0; i < maxAttempts; i++)
        {
            The.gameLogic.Lock();
            // Each attempt draws a fresh colour. With maxAttempts 20, attempts 0 to 18 may be
            // thrown away, and attempt 19 is kept whatever it forms.
            color = The.gameLogic.GetRandomColor();
            addCandy(color);
            The.gameLogic.Unlock();

            // The last try keeps its candy, so the cell is never left empty.
            if (!candy.CanBurn() || i == maxAttempts - 1)
            {
                break;
            }

            // The reference is copied before ClearCell, so the destroy below does not depend on
            // what candy holds afterwards.
            var badCandy = candy;
            candy.ClearCell();
            UnityEngine.Object.Destroy(badCandy.gameObject);
        }
    }

    public void AddNormalCandy(ColorKind? color, Vector3? newPosition, CellConfig initialConfig)
    {
        if (color == null)
        {
            color = The.gameLogic.GetRandomColor();
        }

        var candyObject = GamePrefabs.instance.GetPrefab(ItemKind.Normal, color.Value);
        var o = The.gameLogic.AddChild(candyObject, newPosition ?? position);

        var c = o.AddComponent<NormalCandy>();
        c.ManualStart(this, color.Value, initialConfig);
    }

    public void AddBonusCandy(ColorKind? color, Vector3? newPosition, CellConfig initialConfig, ItemKind type, int value)
    {
        if (color == null)
        {
            color = The.gameLogic.GetRandomColor();
        }

        var candyObject = GamePrefabs.instance.GetPrefab(type, color.Value);
        var o = The.gameLogic.AddChild(candyObject, newPosition ?? position);

        var c = o.AddComponent<BonusCandy>();
        c.ManualStart(this, color.Value, initialConfig, type, value);
    }

    public void AddColorlessBonusCandy(Vector3? newPosition, CellConfig initialConfig, ItemKind type, SpellKind booster, int value)
    {
        // The booster value is cast to ColorKind only to choose the prefab variant from the table
        // keyed by colour.
        var candyObject = GamePrefabs.instance.GetPrefab(type, (ColorKind)booster);
        var o = The.gameLogic.AddChild(candyObject, newPosition ?? position);
        if (o != null)
        {
            var c = o.AddComponent<ColorlessBonusCandy>();
            c.ManualStart(this, initialConfig, type, booster, value);
        }
        else
        {
            Debug.LogError("ColorlessBonus candy not found at position " + column + ":" + row);
        }
    }

    public void AddHarvestCandy(ColorKind? color, Vector3? newPosition)
    {
        if (color == null)
        {
            // Harvest candies draw from their own colour pool, not from GetRandomColor.
            color = The.gameLogic.GetRandomHarvestColor();
        }

        var candyObject = GamePrefabs.instance.GetPrefab(ItemKind.Harvest, color.Value);
        var go = The.gameLogic.AddChild(candyObject, newPosition ?? position);
        var comp = go.AddComponent<HarvestCandy>();
        comp.ManualStart(this, color.Value);
    }

    public void AddFantikCandy(ColorKind? color, Vector3? newPosition, bool silent)
    {
        if (color == null)
        {
            color = The.gameLogic.GetRandomColor();
        }

        var candyObject = GamePrefabs.instance.GetPrefab(ItemKind.Fantik, color.Value);
        var go = The.gameLogic.AddChild(candyObject, newPosition ?? position);

        // GetComponent, not AddComponent: the Fantik prefab must already carry a FantikCandy,
        // unlike the other candy kinds here.
        var comp = go.GetComponent<FantikCandy>();
        comp.ManualStart(this, color.Value, silent);
    }

    public void AddJelly()
    {
        GameObject jellyObject = The.gameLogic.AddChild(GamePrefabs.instance.jellyPrefab, position);
        content = jellyObject.AddComponent<Jelly>();
        content.ManualStart(this);
    }

    public void AddJelly2()
    {
        GameObject jellyObject = The.gameLogic.AddChild(GamePrefabs.instance.doubleJellyPrefab, position);
        content = jellyObject.AddComponent<Jelly2>();
        content.ManualStart(this);
    }

    public void AddJelly3()
    {
        GameObject jellyObject = The.gameLogic.AddChild(GamePrefabs.instance.Jelly3Prefab, position);
        content = jellyObject.AddComponent<Jelly3>();
        content.ManualStart(this);
    }

	public void AddJelly4()
	{
		GameObject jellyObject = The.gameLogic.AddChild(GamePrefabs.instance.Jelly4Prefab, position);
		content = jellyObject.AddComponent<Jelly4>();
		content.ManualStart(this);
	}
	
	public void AddCreme()
    {
        GameObject cremeObject = The.gameLogic.AddChild(GamePrefabs.instance.CremePrefab, position);
        content = cremeObject.AddComponent<Creme>();
        content.ManualStart(this);
    }

    public void AddChocolate()
    {
        // A random prefab variant is used. The result goes to chocolate rather than content, so it
        // can coexist with a jelly layer.
        var prefab = GamePrefabs.instance.chocolatePrefabs[UnityEngine.Random.Range(0, GamePrefabs.instance.chocolatePrefabs.Length)];
        GameObject chocolateObject = The.gameLogic.AddChild(prefab, position);
        chocolate = chocolateObject.AddComponent<Chocolate>();
        chocolate.ManualStart(this);
    }

    public void AddMovingJelly()
    {
        var prefab = GamePrefabs.instance.movingJellyPrefab;
        GameObject jellyObject = The.gameLogic.AddChild(prefab, position);
        if (jellyObject != null)
        {
            movingJelly = jellyObject.AddComponent<MovingJelly>();
            movingJelly.ManualStart(this);
        } else
        {
            Debug.LogError("movin jelly not found!");
        }
    }

    public void AddCage()
    {
        cageObject = The.gameLogic.AddChild(GamePrefabs.instance.cagePrefab, position);
        cage = true;
    }
    
    public void AddCollector()
    {
        The.gameLogic.AddChild(GamePrefabs.instance.Collector, position);
        collector = true;
    }

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so the score call can still use
    /// cageObject for its placement.
    /// </summary>
    public void RemoveCage()
    {
        UnityEngine.Object.Destroy(cageObject);
        The.gameLogic.AddScoreNoMult(ScoresSetup.cageKill, cageObject, ColorKind.Random);
        cage = false;
    }


    /// <summary>
    /// When prekill is set and the cell is caged, the moving jelly is not told. The cage absorbs
    /// the hit first, and content is told only when there is no cage.
    /// </summary>
    public void OnCandyKilled(bool prekill)
    {
        if (movingJelly != null)
        {
            if (!prekill || !cage)
                movingJelly.OnCandyKilled();
        }
        
        if (cage)
        {
            RemoveCage();
        }
        else if (content != null)
        {
            content.OnCandyKilled();
        }
    }

    /// <summary>
    /// Returns true when some layer was hit. Breaking a cage also marks chocolate and content to
    /// ignore comboId, so OnNeighbourKilled from that same combo does not clear them as well.
    /// </summary>
    public bool ClearContent(int comboId)
    {
        if (cage)
        {
            RemoveCage();
            
            if(chocolate!=null)
                chocolate.IgnoreCombo(comboId);
            if (content != null)
                content.IgnoreCombo(comboId);
            
            return true;
        }

        // Unity's bool conversion is false for a destroyed Chocolate as well as for null.
        if (chocolate)
        {
            chocolate.ClearContent();
            return true;
        }
        
        if (content != null)
        {
            content.ClearContent();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Only the topmost reacting layer responds, in the order chocolate, moving jelly, content, and
    /// none responds while caged. The candy is told in every case.
    /// </summary>
    public void OnNeighbourKilled(int comboId)
    {
        if (!cage && chocolate != null)
        {
            chocolate.OnNeighbourKilled(comboId);
        } else if (!cage && movingJelly != null)
        {
            movingJelly.OnNeighbourKilled(comboId);
        }
        else if (!cage && content != null)
        {
            content.OnNeighbourKilled(comboId);
        }

        if (candy != null)
        {
            candy.OnNeighbourKilled(comboId);
        }
    }

    public bool CanMoveUser()
    {
        // For player moves: CanMove plus the tutorial gate in IsAvailable.
        if (!CanMove())
        {
            return false;
        }

        if (!IsAvailable())
        {
            return false;
        }

        return true;
    }

    public bool CanMove()
    {
        // A cell must be available or passable. After that, the cage, the candy's own check, and
        // then the first present layer (chocolate, moving jelly, content) decide. An empty open
        // cell returns true.
        if (!cellConfig.isAvalable && !cellConfig.isPassable)
        {
            return false;
        }

        if (cage)
        {
            return false;
        }

        if (candy != null)
        {
            if (!candy.CanMoveInternal())
            {
                return false;
            }
        }

        if (chocolate != null)
        {
            return chocolate.CanMove();
        }

        if (movingJelly != null)
        {
            return movingJelly.CanMove();
        }

        if (content != null)
        {
            return content.CanMove();
        }

        return true;
    }

    /// <summary>
    /// The cage or chocolate blocks burning, and content decides through its CanMove. The moving
    /// jelly is not consulted.
    /// </summary>
    public bool CanBurnCandy()
    {
        if (cage)
        {
            return false;
        }

        if (chocolate != null)
        {
            return false;
        }

        if (content != null)
        {
            return content.CanMove();
        }
        
        return true;
    }

    public void PostInitialize()
    {
        // Call only after every Cell has been built, since both steps look up other cells through
        // The.gameLogic.GetCell.
        FillNeighbours();
        if (cellConfig.TeleportEnabled())
        {
            AddTeleports();
        }
    }

    private void FillNeighbours()
    {
        if (TeleportEnabled())
        {
            // A teleport cell's Down is its target, which records this entrance so that
            // FallBusyByTeleport can see it.
            Down = GetTeleportTarget();
            if(Down != null)
                Down.AddTeleportToHere(this);
        }
        else
        {
            Down = GetDownCellRaw();
        }
    }

    public bool FallBusyByTeleport(Cell candidate)
    {
        // Returns true only when some entrance feeding this cell holds a candy that can fall and
        // the candidate is not itself one of those entrances. Entrances are never held back here.
        if (teleportsToHere == null || teleportsToHere.Count == 0)
        {
            return false;
        }

        if (teleportsToHere.Contains(candidate))
        {
            return false;
        }

        foreach (Cell tip in teleportsToHere)
        {
            if (tip.candy != null && tip.candy.CanFallDown())
            {
                return true;
            }
        }

        return false;
    }

    private void AddTeleportToHere(Cell entrance)
    {
        if (teleportsToHere == null)
        {
            teleportsToHere = new ArrayList();
        }   
        teleportsToHere.Add(entrance);
    }

    public bool TeleportEnabled()
    {
        return cellConfig != null && cellConfig.TeleportEnabled();
    }

    private Cell GetTeleportTarget()
    {
        Cell targetCell = The.gameLogic.GetCell(cellConfig.teleport.column, cellConfig.teleport.row);
        if (targetCell == null)
        {
            return null;
        }

        if (!targetCell.cellConfig.isAvalable)
        {
            return null;
        }

        return targetCell;
    }

    private Cell GetDownCellRaw()
    {
        // Scans from this cell along cellConfig.gravity. Unavailable but passable cells are
        // skipped, and a blocking cell or the grid edge gives null. For example, with offset (0,
        // 1) from row 2, where row 3 is passable-only and row 4 is available, Down is row 4.
        int offsetX;
        int offsetY;
        DirectionExtensions.GetOffset(cellConfig.gravity, out offsetX, out offsetY);

        // The scan is bounded by the level's MaxSize, and null is returned if it runs out.
        for(int step = 1; step < The.level.MaxSize; step++)
        {
            int xTarget;
            int yTarget;

            // For vertical gravity only y is scaled by step and the x offset applies once. For
            // horizontal gravity it is the reverse.
            if (DirectionExtensions.Vertical(cellConfig.gravity))
            {
                xTarget = column + offsetX;
                yTarget = row + offsetY * step;
            }
            else
            {
                xTarget = column + offsetX * step;
                yTarget = row + offsetY;
            }

            Cell targetCell = The.gameLogic.GetCell(xTarget, yTarget);

            if (targetCell == null)
            {
                return null;
            }

            if (!targetCell.cellConfig.isAvalable)
            {
                if (!targetCell.cellConfig.isPassable)
                {
                    return null;
                }

                continue;
            }

            return targetCell;
        }


        return null;
    }

    public bool CanShuffle()
    {
        return CanMove() && candy != null && candy.CanShuffle();
    }

    /// <summary>
    /// Cages and chocolate shield the cell from explosions.
    /// </summary>
    public bool CanExplode()
    {
        return !cage && chocolate == null;
    }

    /// <summary>
    /// Hits every layer in turn, whether caged or not: it burns the candy under a newly generated
    /// combo id, then removes the cage, moving jelly, content and chocolate.
    /// </summary>
    public void ActivateKiller()
    {
        if (candy != null)
        {
            candy.BurnCoroutine(true, false, The.gameLogic.GenerateComboId());
        }
        if (cage)
        {
            RemoveCage();
        }
        if (movingJelly != null)
        {
            movingJelly.Kill();
        }
        if (content != null)
        {
            content.Kill();
        }
        if (chocolate != null)
        {
            chocolate.Kill();
        }
    }

    public int GetEstimatedScore()
    {
        // Starts from the row index, so rows with a larger index rank a little higher. For
        // example, row 6 with Jelly2 and a cage gives 6 + 200 + 300 = 506. Chocolate does not add
        // to this score.
        int score = row;
        if (content != null)
        {
            score += content.GetEstimatedScore();
        }

        if (cage)
        {
            score += 300;
        }

        if (movingJelly != null)
        {
            score += movingJelly.GetEstimatedScore();
        }

        return score;
    }

    public int GetNeighbourEstimatedScore()
    {
        // Sums what the layers here are worth when a neighbour is cleared. For example, Jelly3
        // adds 200, and chocolate on row 5 adds 1000 - 50 = 950.
        int score = 0;
        if (content != null)
        {
            score += content.GetNeighbourEstimatedScore();
        }

        if (chocolate != null)
        {
            score += chocolate.GetNeighbourEstimatedScore();
        }

        return score;
    }

    public void SetupTutorial() 
    {
        // The fade is wanted only while a tutorial step runs and this available cell is hidden in
        // it, and only if the fade prefab exists.
        bool pointed = The.gameLogic.tutorialStep.HasValue && 
            !IsVisible() && 
            cellConfig.isAvalable &&
            GamePrefabs.instance.tutorialFade != null;

        if (pointed && tutorialFade == null)
        {
            tutorialFade = The.gameLogic.AddChild(GamePrefabs.instance.tutorialFade, position);
        }
        if (GamePrefabs.instance.tutorialFade == null) {
            Debug.LogError("Tutorial fade = null");
        }
        // Destroy leaves the field set, but Unity's == treats a destroyed object as null. A later
        // step that hides the cell again therefore creates a fresh fade.
        if (!pointed && tutorialFade != null)
        {
            GameObject.Destroy(tutorialFade);
        }
    }
}
