/*
 * Abstract base for a board piece that sits in one grid cell, moves between cells with animated
 * falls, and is burned or removed through lock-aware kill logic. Subclasses supply the swap, burn,
 * kind and color rules. The base keeps Cell.candy pointing back at the piece, animates moves with
 * Drop or Fly, and after a short ready delay asks for a burn check. Burn checks run at once only
 * when the game logic is unlocked; otherwise they are flagged and retried from Update. Hard lock
 * counters defer a requested kill until the last lock is released, and deletion waits until both
 * hard and soft locks are zero.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class CandyObject : MonoBehaviour
{
    internal Cell Cell;
    internal bool isSelected = false;
    internal bool activationDisabled = false;

    internal GameObject selection = null;
    private Material material;
    private Vector3 initialScale;

    internal bool Ready;
    private bool activated = false;
    private bool activatedThis = false;
    /// <summary>
    /// Counts hard locks. While this is above zero, a non-forced CandyKill only sets needToKill,
    /// and the UnlockThis that brings it back to zero carries out the kill.
    /// </summary>
    private int locked = 0;
    /// <summary>
    /// Counts fall and input blocks. These do not defer kills, but Delete waits for this count to
    /// reach zero before destroying the object.
    /// </summary>
    private int softLocked = 0;
    internal bool needToKill = false;

    private Renderer render;

    /// <summary>
    /// Set when a burn check is requested while the game logic is locked or the piece could still
    /// fall; Update consumes it.
    /// </summary>
    bool checkBurnScheduled = false;
    internal bool killed = false;
    /// <summary>
    /// Fall speed carried over from one Drop to the next, so a chain of one-cell drops keeps
    /// accelerating. Drop resets it to zero when the previous move did not end on the previous
    /// frame.
    /// </summary>
    float velocity = 0f;
    int lastVelocityFrame = 0;
    Vector3 lastDirection;
    bool killEffectPlayed = false;
    private bool animated = false;
        
    bool ReadyInProgress = false;
    /// <summary>
    /// Shared by all instances, so each piece gets a distinct GameObject name.
    /// </summary>
    private static int nameIndex = 0;
    public abstract bool CanSwap(CandyObject b);
    protected abstract bool ActivateOnSwapPrivate(CandyObject b);
    protected abstract IEnumerator BurnPrivate(bool scores, bool lineBurn, int comboId);
    public abstract bool CanBurn();
    public abstract void CheckBurnPrivate(bool forced);
    public abstract ItemKind GetKind();
    public abstract ColorKind GetColor();
    public abstract bool CanExplode();
    public virtual int GetSwapEstimation(CandyObject b)
    {
        return 0;
    }

    /// <summary>
    /// A harvest takes precedence over a burn, and a killed piece ignores the request entirely.
    /// </summary>
    public void CheckBurn(bool forced)
    {
        if(killed)
        {
            return;
        }
        if(The.gameLogic.IsUnlocked() || forced)
        {
            if (!CheckHarvest())
            {
                CheckBurnPrivate(forced);
            }
        }
        else
        {
            ScheduleCheckBurn();
        }
    }

    /// <summary>
    /// Harvests only in collect-target levels, on a collector cell, and when the level's target
    /// accepts this piece.
    /// </summary>
    protected virtual bool CheckHarvest()
    {
        if (The.level.WinCondition == WinCondition.CollectTargetItems && Cell.collector && The.level.FitTarget(this))
        {
            Harvest();
            return true;
        }

        return false;
    }

    /// <summary>
    /// Besides flagging the check for Update, this resets the game logic's lose timer while the
    /// check is pending.
    /// </summary>
    protected void ScheduleCheckBurn()
    {
        checkBurnScheduled = true;
        The.gameLogic.ResetLoseTimer();
    }

    public bool ActivateOnSwap(CandyObject b)
    {
        return ActivateOnSwapPrivate(b);
    }

    /// <summary>
    /// activatedThis lets the burn coroutine start at most once per instance; activationDisabled
    /// blocks it altogether.
    /// </summary>
    public void BurnCoroutine(bool scores, bool lineBurn, int comboId)
    {
        if (!activatedThis && !activationDisabled)
        {
            activatedThis = true;
            StartCoroutine(BurnPrivate(scores, lineBurn, comboId));
        }
    }

    /// <summary>
    /// Renderer.material returns a per-instance copy, which OnDestroy later destroys. SetCell must
    /// run before GetNeighbour, which returns null while Cell is unset; the piece then inherits the
    /// fall speed of the piece at row + 1 in the same column.
    /// </summary>
    protected void ManualStart(Cell cell)
    {
        render = GetComponentInChildren<Renderer>();
        material = render.material;
        material.shader = GamePrefabs.instance.ObjectsShader;
        initialScale = transform.localScale;
        gameObject.AddComponent<CandyObjectTouch>();
        SetCell(cell, null, true, false);
        CandyObject neighbour = GetNeighbour(0, 1);
        if (neighbour != null)
        {
            velocity = neighbour.velocity;
        }

        // For example, column 3 and row 5 give a name such as "3x5 <kind> <color> 17".
        name = (cell.column.ToString() + "x" + cell.row.ToString() + " " + GetKind() + " " + GetColor() + " " + nameIndex);
        nameIndex++;

        The.gameLogic.OnCreateCandy(this);
    }
    private int lockedFall;
    private int lockedInput;
    private int lockedCommon;
    private bool willBeKilled;
    internal bool survivesCombo;
    public bool ignoreCellOnKilled = false;

    internal void AnimateIn(float time)
    {
        Invoke("Animate", time);
    }

    /// <summary>
    /// Cancels any pending delayed start and restarts the coroutine, so only one pulse loop runs at
    /// a time.
    /// </summary>
    internal void Animate()
    {
        animated = true;
        CancelInvoke("Animate");
        StopCoroutine("AnimateCoroutine");
        StartCoroutine("AnimateCoroutine");
    }

    /// <summary>
    /// Pulses forever between initialScale / 1.2 and initialScale * 1.2, 0.8 s each way. With a
    /// scale of 1 the range is about 0.833 to 1.2. Only StopCoroutine ends it.
    /// </summary>
    private IEnumerator AnimateCoroutine()
    {
        while (true)
        {
            Vector3 grownScale = initialScale * 1.2f;
            Vector3 shrunkScale = initialScale / 1.2f;

            Timer timer = new Timer(0.8f);
            while (!timer.IsEnded())
            {
                transform.localScale = Vector3.Lerp(shrunkScale, grownScale, timer.GetCompletePercent());
                yield return null;
            }

            timer = new Timer(0.8f);
            while (!timer.IsEnded())
            {
                transform.localScale = Vector3.Lerp(grownScale, shrunkScale, timer.GetCompletePercent());
                yield return null;
            }

            yield return null;
        }
    }

    /// <summary>
    /// The this != null test uses Unity's destroyed-object check. The scale is restored only for a
    /// piece that is not dying, because the kill effect shrinks it to zero.
    /// </summary>
    internal void StopAnimating()
    {
        if (this != null)
        {
            CancelInvoke("Animate");
            StopCoroutine("AnimateCoroutine");
            if (!killed && !needToKill && animated)
            {
                transform.localScale = initialScale;
            }
        }
        animated = false;
    }

    internal void SelectMe()
    {
        isSelected = true;
        material.SetColor("_TintColor", new Color(1f, 1f, 1f, 0.5f));
    }
    
    internal void UnSelectMe()
    {
        isSelected = false;
        material.SetColor("_TintColor", new Color(0.5f, 0.5f, 0.5f, 0.5f));
    }

    /// <summary>
    /// Offsets are added to this cell's column and row. The result is null when the piece has no
    /// cell, or when the game logic returns no cell at that offset.
    /// </summary>
    public CandyObject GetNeighbour(int dx, int dy)
    {
        if (Cell == null)
        {
            return null;
        }
        Cell sibling = The.gameLogic.GetCell(Cell.column + dx, Cell.row + dy);
        if (sibling != null)
        {
            return sibling.candy;
        }
        else
        {
            return null;
        }
    }

    public void SetCell(Cell newCell, Action onReady, bool bounce, bool forced, bool skipAnimation = false)
    {
        SetCellRaw(newCell);
        NormalizePosition(onReady, bounce, forced, skipAnimation);
    }

    /// <summary>
    /// Takes over newCell without touching the previous cell. MoveToCell therefore calls ClearCell
    /// first, so the replacement check here sees a null Cell and stays quiet.
    /// </summary>
    public void SetCellRaw(Cell newCell)
    {
        if (Cell != null && Cell.candy != null && Cell.candy != this)
        {
            Debug.LogError("Replacing candy "+Cell.candy+" with "+this +" at "+newCell);
        }
        this.Cell = newCell;
        Cell.candy = this;
    }

    /// <summary>
    /// Releases the cell only if it still points at this piece; otherwise the piece keeps its Cell
    /// reference.
    /// </summary>
    public void ClearCell()
    {
        if (Cell == null || Cell.candy == null)
        {
            return;
        }
        if (Cell.candy == this)
        {
            Cell.candy = null;
            Cell = null;
        }
    }

    /// <summary>
    /// The callback arms the 0.1 s ready delay and snaps the piece to its cell. If the piece could
    /// still fall, it defers the burn check to Update so matches are not found mid-fall, then calls
    /// onReady. When the piece is within 0.01 of its cell, or skipAnimation is set, the callback
    /// runs synchronously. Otherwise a forced move flies at constant speed and any other move drops
    /// under acceleration.
    /// </summary>
    public void NormalizePosition(Action onReady, bool bounce, bool forced, bool skipAnimation = false)
    {
        Action callback = () =>
        {
            SetReadyTrue();
            transform.localPosition = Cell.position;
            if (MaybeWillFallDown() || CanFallDiagonal() || CanFallDown())
            {
                ScheduleCheckBurn();
            }
            else
            {
                CheckBurn(false);
            }
            if (onReady != null)
            {
                onReady();
            }
        };

        if (Cell == null)
        {
            return;
        }
        float distanceInitial = Vector3.Distance(Cell.position, transform.localPosition);
        if (distanceInitial > 0.01f && !skipAnimation)
        {
            SetReadyFalse();
            if (forced)
            {
                StartCoroutine(Fly(callback, Cell.position - transform.localPosition));
                return;
            }
            StartCoroutine(Drop(bounce, callback, Cell.position - transform.localPosition));
        }
        else
        {
            callback();
        }
    }

    private void SetReadyTrue()
    {
        StartCoroutine("SetReady");
    }

    /// <summary>
    /// Stops a pending SetReady so that a piece that starts moving again is not marked ready by an
    /// earlier landing.
    /// </summary>
    public void SetReadyFalse()
    {
        Ready = false;
        ReadyInProgress = false;
        StopCoroutine("SetReady");
    }

    /// <summary>
    /// ReadyInProgress covers the 0.1 s wait, and IsUnlockedAndReadyInProgress treats it like
    /// Ready.
    /// </summary>
    private IEnumerator SetReady()
    {
        ReadyInProgress = true;
        yield return new WaitForSeconds(0.1f);
        Ready = true;
        ReadyInProgress = false;
        CheckBurn(false);
    }

    /// <summary>
    /// Accelerates at 40 units/s² from the carried velocity and stops just before overshooting,
    /// then snaps to the cell.
    /// </summary>
    private IEnumerator Drop(bool bounce, Action callback, Vector3 direction)
    {
        ClearSelection();
        // Cancels a drop sound still pending from the previous landing, so a continuous fall plays
        // it only once.
        CancelInvoke("PlayDropSound");

        float targetPath = direction.magnitude;
        direction = direction.normalized;
        float path = 0.0f;

        if (lastVelocityFrame + 1 < Time.frameCount)
        {
            velocity = 0;
        }
        // Both vectors are normalized, so a turn such as straight down to diagonal exceeds 0.2 and
        // quarters the speed, e.g. 8 becomes 2.
        if (Vector3.Distance(direction, lastDirection) > 0.2f)
        {
            velocity /= 4;
        }

        lastDirection = direction;

        while (true)
        {
            float currentPath = velocity * Time.deltaTime;
            path += currentPath;
            if (path >= targetPath)
            {
                break;
            }

            transform.localPosition += direction * currentPath;
            velocity += 40 * Time.deltaTime;
            yield return null;
        }

        // Cell is null when the piece was cleared from its cell during the fall; the coroutine
        // then ends without running the callback.
        if (Cell == null) { yield break; }

        transform.localPosition = Cell.position;
        bool canFallDiagonal = CanFallDiagonal();
        bool canFallDown = CanFallDown();
        bool maybeWillFallDown = MaybeWillFallDown();

        Invoke("PlayDropSound", 0.005f);
        // Bounces only when the piece stops here but the piece below may still move. Velocity is
        // reversed to 15%, e.g. 8 becomes -1.2, so the piece backs up until acceleration brings
        // path back above zero.
        if (!canFallDiagonal && !canFallDown && maybeWillFallDown && bounce)
        {
            path = 0.0f;
            velocity = -velocity * 0.15f;
            while (true)
            {
                float currentPath = velocity * Time.deltaTime;
                path += currentPath;
                if (path > 0.0f)
                {
                    break;
                }

                transform.localPosition += direction * currentPath;
                velocity += 40 * Time.deltaTime;
                yield return null;
            }
        }

        // Recording the frame lets a Drop started on the next frame keep this speed.
        lastVelocityFrame = Time.frameCount;

        if (Cell == null) { yield break; }

        transform.localPosition = Cell.position;
        callback();
    }

    private void PlayDropSound()
    {
        SoundFxManager.instance.PlayCandyDropSound();
    }

    /// <summary>
    /// Moves at a constant 7.5 units/s with no bounce. It leaves velocity at 7.5 for any Drop that
    /// follows on the next frame.
    /// </summary>
    private IEnumerator Fly(Action callback, Vector3 direction)
    {
        float targetPath = direction.magnitude;
        direction = direction.normalized;
        float path = 0.0f;

        lastDirection = direction;
        velocity = 7.5f;
        while (true)
        {
            float currentPath = velocity * Time.deltaTime;
            path += currentPath;
            if (path >= targetPath)
            {
                break;
            }

            transform.localPosition += direction * currentPath;
            yield return null;
        }

        if (Cell == null) { yield break; }

        transform.localPosition = Cell.position;
        lastVelocityFrame = Time.frameCount;

        if (Cell == null) { yield break; }

        transform.localPosition = Cell.position;
        callback();
    }

    /// <summary>
    /// True when this piece and the cell below can move, and that cell is empty or its piece moves
    /// with a different velocity vector. For example, a piece below falling at the same speed and
    /// direction gives false. The Vector3 values are converted to Vector2, so z is ignored.
    /// </summary>
    internal bool MaybeWillFallDown()
    {
        return CanMove() && Cell.Down != null && Cell.Down.CanMove() &&
               (Cell.Down.candy == null || (Vector2.Distance(Cell.Down.candy.velocity * Cell.Down.candy.lastDirection, velocity*lastDirection) > 0.2f));
    }

    /// <summary>
    /// The game logic hears of the destruction only once, guarded by killed and needToKill. With
    /// hard locks and no force, the effect plays now and the actual KillRaw waits for UnlockThis.
    /// </summary>
    public void CandyKill(bool forced, bool stopCoroutines, bool effect, int comboId)
    {
        willBeKilled = true;
        if (!killed && !needToKill)
        {
            The.gameLogic.OnDestroyCandy(this);
        }
        if (locked == 0 || forced)
        {
            KillRaw(stopCoroutines, effect, comboId);
        }
        else
        {
            if (!needToKill)
            {
                if (effect)
                {
                    KillEffect();
                }
                needToKill = true;
            }
        }
    }

    public virtual void Kill(int? comboId = null)
    {
        CandyKill(false, true, true, comboId ?? The.gameLogic.GenerateComboId());
    }

    public void MoveToCell(Cell emptyCell, Action callback, bool bounce, bool forced, bool skipAnimation = false)
    {
        ClearCell();
        SetCell(emptyCell, callback, bounce, forced, skipAnimation);
    }

    /// <summary>
    /// The per-cell counter alternates which diagonal is tried first: an even count tries the first
    /// offset first, an odd count the second.
    /// </summary>
    public bool CheckFallDiagonal()
    {
        Cell.fallCounter++;
        int dx1, dy1, dx2, dy2;
        Cell.cellConfig.gravity.GetDiagonalFallOffset(out dx1, out dy1, out dx2, out dy2);

        if (Cell.fallCounter % 2 == 0)
        {
            return CheckFallDiagonal(dx1, dy1) || CheckFallDiagonal(dx2, dy2);
        }
        else
        {
            return CheckFallDiagonal(dx2, dy2) || CheckFallDiagonal(dx1, dy1);
        }
    }

    /// <summary>
    /// Does no checks of its own, so the caller must have confirmed CanFallDown. Through a teleport
    /// the move skips animation and the piece snaps.
    /// </summary>
    public bool CheckFallDown()
    {
        MoveToCell(Cell.Down, null, true, false, Cell.TeleportEnabled());
        return true;
    }

    public bool CanFallDiagonal()
    {
        int dx1, dy1, dx2, dy2;
        Cell.cellConfig.gravity.GetDiagonalFallOffset(out dx1, out dy1, out dx2, out dy2);
        return !killed && (CanFallDiagonal(dx1, dy1) || CanFallDiagonal(dx2, dy2));
    }

    /// <summary>
    /// A fall is refused if the cell below is missing or occupied, is reserved by a teleport, has
    /// opposite gravity that this cell's gravity outranks, or if either side cannot move.
    /// </summary>
    public bool CanFallDown()
    {
        if (Cell.Down == null || Cell.Down.candy != null)
        {
            return false;
        }
        if(Cell.Down.FallBusyByTeleport(Cell))
        {
            return false;
        }
        if (Cell.cellConfig.gravity.IsOpposite(Cell.Down.cellConfig.gravity) && Cell.cellConfig.gravity.HasPriorityOver(Cell.Down.cellConfig.gravity))
        {
            return false;
        }

        if (!CanMove() || !Cell.Down.CanMove())
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Also true when the piece below is already marked to be killed, since that cell will soon be
    /// empty.
    /// </summary>
    public bool CanPossiblyFallDown()
    {
        if (CanFallDown())
        {
            return true;
        }
        if (Cell.Down != null && Cell.Down.candy != null && Cell.Down.candy.WillBeKilled())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// If the cell in this column at the diagonal's row offset holds a piece that is locked or not
    /// yet ready, the diagonal move is refused. Otherwise the piece moves without bounce.
    /// </summary>
    private bool CheckFallDiagonal(int dx, int dy)
    {
        if (CanFallDiagonal(dx, dy))
        {
            Cell cellUp = The.gameLogic.GetCell(Cell.column, Cell.row+dy);
            if (cellUp != null && cellUp.candy != null && !cellUp.candy.IsUnlockedAndReadyInProgress())
            {
                return false;
            }

            Cell emptyCell = The.gameLogic.GetCell(Cell.column + dx, Cell.row + dy);
            MoveToCell(emptyCell, null, false, false);
            return true;
        }
        return false;
    }

    public bool IsUnlockedAndReadyInProgress()
    {
        return locked == 0 && (Ready || ReadyInProgress);
    }

    /// <summary>
    /// Pieces that can burn stay put, and generator cells are never targets.
    /// </summary>
    public bool CanFallDiagonal(int dx, int dy)
    {
        if (!CanMove() || killed)
        {
            return false;
        }

        if (CanBurn())
        {
            return false;
        }

        Cell emptyCell = The.gameLogic.GetCell(Cell.column + dx, Cell.row + dy);

        if (emptyCell == null)
        {
            return false;
        }

        if (!emptyCell.cellConfig.isAvalable || emptyCell.candy != null || !emptyCell.CanMove())
        {
            return false;
        }

        if (emptyCell.FallBusyByTeleport(Cell))
        {
            return false;
        }
        if (emptyCell.IsGenerator)
        {
            return false; // SKIP GENERATOR CELLS
        }

        //wait for each candy with downfall possibility on "fabric realm"
        foreach (GravityDirection g in Enum.GetValues(typeof(GravityDirection)))
        {
            int gravityDx, gravityDy;
            g.GetOffset(out gravityDx, out gravityDy);

            for (int i = 1; i < The.level.MaxSize; ++i)
            {
                Cell upstreamCell = The.gameLogic.GetCell(Cell.column + dx - gravityDx*i, Cell.row + dy - gravityDy*i);
                if (upstreamCell == null || !upstreamCell.CanMove())
                {
                    break;
                }
                if (upstreamCell.cellConfig.gravity != g)
                {
                    break;
                }
                if (upstreamCell.candy != null && upstreamCell.candy.CanFallDown())
                {
                    return false;
                }
            }
        }

        // Refused when the target's gravity accepts a fall from the opposite offset and this
        // cell's gravity does not outrank it.
        if (
            emptyCell.cellConfig.gravity.FitsDiagonalFall(-dx, -dy) &&
            !Cell.cellConfig.gravity.HasPriorityOver(emptyCell.cellConfig.gravity)
            )
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Cell and neighbour notifications are skipped after PreKillCandy has already sent them.
    /// </summary>
    public void KillRaw(bool stopCoroutines, bool effect, int comboId)
    {
        willBeKilled = true;
        if (!killed)
        {
            if (!ignoreCellOnKilled)
            {
                OnCandyKilled(comboId);
            }
            KillSilent(stopCoroutines, effect);
        }
    }

    protected void OnCandyKilled(int comboId, bool prekill = false)
    {
        Cell.OnCandyKilled(prekill);
        The.gameLogic.OnNeighbourKilled(Cell.column, Cell.row, comboId);
    }

    /// <summary>
    /// Notifies the cell and neighbours early with the prekill flag. It records whether a cage lets
    /// the piece survive the combo, and sets ignoreCellOnKilled so a later KillRaw does not notify
    /// twice.
    /// </summary>
    public void PreKillCandy(int comboId)
    {
        SetSurvivesCombo();
        ignoreCellOnKilled = true;
        OnCandyKilled(comboId, true);
    }

    /// <summary>
    /// needToKill is cleared before UnlockAll, so the unlocks it triggers do not re-enter KillRaw.
    /// Delete starts only after StopAllCoroutines, so it is not stopped with the others.
    /// </summary>
    public void KillSilent(bool stopCoroutines, bool effect)
    {
        ClearSelection();
        willBeKilled = true;
        if (killed)
        {
            Debug.LogWarning("Already killed?");
            return;
        }
        if (this == null)
        {
            Debug.LogWarning("Already killed");
            return;
        }
        StopAnimating();
        ClearCell();
        needToKill = false;
        if (stopCoroutines)
        {
            UnlockAll();
            CheckLocks();

            StopAllCoroutines();
        }
        killed = true;

        StartCoroutine(Delete(effect));
    }
    
    /// <summary>
    /// Waits at least 1 s, then until every hard and soft lock is released. It stops any iTween
    /// animation before destroying the object.
    /// </summary>
    private IEnumerator Delete(bool effect)
    {
        if (effect)
        {
            KillEffect();
        }
        else
        {
            transform.localScale = Vector3.zero;
        }
        yield return new WaitForSeconds(1f);
        while (IsLocked() || IsLockedSoft())
        {
            yield return null;
        }
        iTween.Stop(gameObject);
        CheckLocks();
        Destroy(gameObject);
    }

    private void CheckLocks()
    {
        if (IsLocked())
        {
            Debug.LogError("StopAllCoroutines on locked " + this);
        }
    }

    /// <summary>
    /// Runs once per piece: a 0.8 s scale-to-zero tween, the sprite hidden at the same moment, and
    /// star particles at the piece's position.
    /// </summary>
    private void KillEffect()
    {
        StopAnimating();
        if (!killEffectPlayed)
        {
            killEffectPlayed = true;
            iTween.ScaleTo(gameObject, Vector3.zero, 0.8f);
            Invoke("RemoveSpriteRenderer", 0.8f);
            Instantiate(GamePrefabs.instance.starParticles, transform.position, Quaternion.identity);
        }
    }

    /// <summary>
    /// Acts only on child objects, never the root. The lens flare fades to black over 1 s.
    /// </summary>
    public void RemoveSpriteRenderer()
    {
        SpriteRenderer spriteRenderer = GetComponentInChildren<SpriteRenderer>();
        if (spriteRenderer != null && spriteRenderer.gameObject != gameObject)
        {
            spriteRenderer.gameObject.SetActive(false);
        }
        LensFlare lensFlare = GetComponentInChildren<LensFlare>();
        if (lensFlare != null && lensFlare.gameObject != gameObject)
        {
            TweenColor.Begin(lensFlare.gameObject, 1.0f, Color.black);
        }
    }

    /// <summary>
    /// A scheduled burn check waits until the game logic is ready and the piece has no hard lock. A
    /// piece whose cell points at another piece is force-killed without an effect.
    /// </summary>
    protected void Update()
    {
        if (killed || needToKill || Cell == null)
        {
            return;
        }
        if (Cell != null && checkBurnScheduled && The.gameLogic.IsReady() && !IsLocked())
        {
            checkBurnScheduled = false;
            if (!CheckHarvest())
            {
                CheckBurnPrivate(false);
            }
        }

        if (!killed && Cell.candy != this)
        {
            Debug.LogError("Unknown candy " + this);
            CandyKill(true, true, false, The.gameLogic.GenerateComboId());
        }
    }

    public bool CanMove()
    {
        return CanMoveInternal() && Cell.CanMove();
    }

    public virtual bool SuitableForMovingJelly()
    {
        return true;
    }

    public virtual bool CanMoveInternal()
    {
        return !killed && !needToKill;
    }

    public virtual bool CanMoveUser()
    {
        return CanMoveInternal() && Cell.CanMoveUser();
    }

    /// <summary>
    /// GetScore is 0 in this base class, so subclasses decide what a harvest scores.
    /// </summary>
    protected void Harvest()
    {
        The.gameLogic.OnHarvestCollected(this);
        Kill();
        The.gameLogic.AddScoreNoMult(GetScore(), gameObject, GetColor(), true);
    }

    /// <summary>
    /// Raises the piece's common counter, its hard lock, and the game logic's global lock together;
    /// Unlock lowers all three.
    /// </summary>
    public void Lock()
    {
        lockedCommon++;
        LockThis();
        The.gameLogic.Lock();
    }

    protected void LockThis()
    {
        if (killed)
        {
            return;
        }
        locked++;
    }

    protected void LockThisSoft()
    {
        if (killed)
        {
            return;
        }
        softLocked++;
    }

    protected void UnlockThisSoft()
    {
        softLocked--;
    }

    /// <summary>
    /// When the last hard lock goes and a kill was deferred, the kill runs now under a fresh combo
    /// id.
    /// </summary>
    protected void UnlockThis()
    {
        locked--;
        if (!IsLocked())
        {
            if (needToKill)
            {
                KillRaw(true, true, The.gameLogic.GenerateComboId());
            }
        }
    }

    public void Unlock()
    {
        lockedCommon--;
        The.gameLogic.Unlock();
        UnlockThis();
    }

    protected void UnlockFall()
    {
        lockedFall--;
        UnlockThisSoft();
        The.gameLogic.UnlockFall();
    }

    /// <summary>
    /// A fall lock counts in lockedFall and as a soft lock, and is reported to the game logic; a
    /// killed piece ignores it.
    /// </summary>
    protected void LockFall()
    {
        if (killed)
        {
            return;
        }
        lockedFall++;
        LockThisSoft();
        The.gameLogic.LockFall();
    }

    protected void BlockInput()
    {
        if (killed)
        {
            return;
        }
        lockedInput++;
        LockThisSoft();
        The.gameLogic.BlockInput();
    }

    protected void UnblockInput()
    {
        lockedInput--;
        UnlockThisSoft();
        The.gameLogic.UnblockInput();
    }

    public bool IsLocked()
    {
        return locked > 0;
    }

    public bool IsLockedSoft()
    {
        return softLocked > 0;
    }

    /// <summary>
    /// Drains each counter through its matching unlock, so the game logic's global counters are
    /// lowered the same number of times.
    /// </summary>
    private void UnlockAll()
    {
        while (lockedFall > 0)
        {
            UnlockFall();
        }
        while (lockedInput > 0)
        {
            UnblockInput();
        }
        while (lockedCommon > 0)
        {
            Unlock();
        }
    }

    private void OnDestroy()
    {
        if (IsLocked() || IsLockedSoft())
        {
            Debug.LogWarning("Destroying locked candy " + this);
        }
        // The candy's own copy of the material goes with it.
        Destroy(material);
    }

    public virtual bool CanShuffle()
    {
        return true;
    }

    public virtual bool ReplaceOnShuffle()
    {
        return false;
    }

    public bool WillBeKilled()
    {
        return willBeKilled;
    }


    public virtual int GetEstimatedScore()
    {
        return 1;
    }

    public virtual int GetScore()
    {
        return 0;
    }

    public virtual void OnNeighbourKilled(int comboId)
    {
    }

    private void ClearSelection()
    {
        if (selection != null)
        {
            Destroy(selection);
            if (The.gameLogic.selectedCandy == this)
            {
                The.gameLogic.selectedCandy = null;
            }
        }
    }

    /// <summary>
    /// A target color of Random matches any color, so a target of kind K and Random accepts every K
    /// piece.
    /// </summary>
    public virtual bool Fit(ItemCount target)
    {
        ColorKind color = GetColor();
        ItemKind item = GetKind();
        return target.ItemKind == item && (target.Color == color || target.Color == ColorKind.Random);
    }

    /// <summary>
    /// Survives only when the piece is in a cell that has a cage.
    /// </summary>
    private void SetSurvivesCombo()
    {
        survivesCombo = Cell != null && Cell.cage;
    }
}
