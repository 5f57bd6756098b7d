/*
 * Implements a striped candy that clears its whole row or column, stepping outward one cell per
 * distance with a short pause so the clearing spreads as a wave. Swapping two of them clears a
 * cross, and swapping one with a bomb clears a three-cell-wide horizontal band and then a vertical
 * one. BurnCandyOnLine decides how each cell is hit and counts what was cleared, which decides
 * whether a step pauses. CreateEffect draws the waves, but only when the candy was started with
 * effect enabled.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LineCandy : ColorCandy {
    /// <summary>
    /// The orientation selects the axis BurnPrivate clears and the board dimension GetScore uses;
    /// the effect flag, when false, turns CreateEffect into a no-op.
    /// </summary>
    internal LineCandyOrientation orientation;
    private bool effect;

    public void ManualStart(Cell cell, ColorKind color, LineCandyOrientation orientation, bool silent, bool effect) {
        this.orientation = orientation; 
        this.effect = effect;
        ManualStart(cell, color);
        if (!silent) {
            SoundUtils.PlaySound(SoundFxManager.instance.TransformToLine, 1f);
        }
    }

    public override bool CanSwap(CandyObject b) {
        return b is LineCandy || b is FantikCandy || base.CanSwap(b);
    }

    /// <summary>
    /// A new combo id is taken here and passed to every burn this swap causes.
    /// </summary>
    protected override bool ActivateOnSwapPrivate(CandyObject b) {
        int comboId = The.gameLogic.GenerateComboId();        
        if (b is LineCandy) {
            StartCoroutine(BurnCross(b, comboId));
            return true;
        }
        if (b is FantikCandy) {
            StartBurnFantik(b, Cell, comboId);
            return true;
        }
        return base.ActivateOnSwapPrivate(b);
    }

	/// <summary>
	/// Both candies are removed before the sweep starts. Each step burns the four cells at distance
	/// i along the row and column, so the sweep reaches MaxSize minus one cells from the centre.
	/// </summary>
	IEnumerator BurnCross(CandyObject otherLine, int comboId) {
        BringToFrontRenderer();
        CreateEffect(Cell, LineCandyOrientation.Vertical, false);
        CreateEffect(Cell, LineCandyOrientation.Horizontal, false);
        Cell cell = Cell;
        Lock();                
        otherLine.Kill();
        CandyKill(true, false, true, comboId);
        for (int i = 1; i < The.level.MaxSize; i++) {
            int burned = 0;
            burned = BurnCandyOnLine(burned, The.gameLogic.GetCell(cell.column - i, cell.row), comboId);
            burned = BurnCandyOnLine(burned, The.gameLogic.GetCell(cell.column + i, cell.row), comboId);
            burned = BurnCandyOnLine(burned, The.gameLogic.GetCell(cell.column, cell.row - i), comboId);
            burned = BurnCandyOnLine(burned, The.gameLogic.GetCell(cell.column, cell.row + i), comboId);
            // Steps that clear nothing skip the pause, so empty stretches of the board add no
            // delay.
            if (burned > 0) {
                yield return new WaitForSeconds(0.05f);
            }
        }
        Unlock();
    }

    public void StartBurnFantik(CandyObject bomb, Cell origin, int comboId) {
        StartCoroutine(BurnFantik(bomb, origin, comboId));
    }

    /// <summary>
    /// The bomb and this candy are removed first. Input stays blocked and the candy locked until
    /// both passes finish.
    /// </summary>
    IEnumerator BurnFantik(CandyObject bomb, Cell cell, int comboId) {
        BringToFrontRenderer();
        BlockInput();
        LockThis();
        bomb.CandyKill(true, true, true, comboId);
        CandyKill(true, false, true, comboId);
        CreateEffect(cell, LineCandyOrientation.Horizontal, true);
        {
            // Clears the cells directly above and below the origin before the horizontal band
            // spreads. The inner burned counter is discarded.
            for (int j = -1; j <= 1; j++) {
                int burned = 0;
                if (j != 0) {
                    burned = BurnCandyOnLine(burned, The.gameLogic.GetCell(cell.column, cell.row + j), comboId);
                }
            }
        }
        // At each distance i, three cells on each side are hit, in rows row-1 to row+1, giving a
        // band three rows high.
        for (int i = 1; i < The.level.MaxSize; i++) {
            int burned = 0;
            for (int j = -1; j <= 1; j++) {
                burned = BurnCandyOnLine(burned, The.gameLogic.GetCell(cell.column - i, cell.row + j), comboId);
                burned = BurnCandyOnLine(burned, The.gameLogic.GetCell(cell.column + i, cell.row + j), comboId);
            }
            if (burned > 0) {
                yield return new WaitForSeconds(0.05f);
            }
        }
        // Pauses between the horizontal and vertical passes; the vertical pass then mirrors the
        // horizontal one on columns column-1 to column+1.
        yield return new WaitForSeconds(0.5f);
        CreateEffect(cell, LineCandyOrientation.Vertical, true);
        {
            for (int j = -1; j <= 1; j++) {
                int burned = 0;
                if (j != 0) {
                    burned = BurnCandyOnLine(burned, The.gameLogic.GetCell(cell.column + j, cell.row), comboId);
                }
            }
        }
        for (int i = 1; i < The.level.MaxSize; i++) {
            int burned = 0;
            for (int j = -1; j <= 1; j++) {
                burned = BurnCandyOnLine(burned, The.gameLogic.GetCell(cell.column + j, cell.row - i), comboId);
                burned = BurnCandyOnLine(burned, The.gameLogic.GetCell(cell.column + j, cell.row + i), comboId);
            }
            if (burned > 0) {
                yield return new WaitForSeconds(0.05f);
            }
        }
        UnlockThis();
        UnblockInput();
    }

    /// <summary>
    /// A single line along the stored orientation, two cells per step, moving outward the same way
    /// as BurnCross.
    /// </summary>
    protected override IEnumerator BurnPrivate(bool scores, bool lineBurn, int comboId) {
        BringToFrontRenderer();
        Cell cell = Cell;
        Lock();
        CreateEffect(Cell, orientation, false);
        CandyKill(true, false, true, comboId);
        for (int i = 1; i < The.level.MaxSize; i++) {
            int burned = 0;
            if (orientation == LineCandyOrientation.Horizontal) {
                burned = BurnCandyOnLine(burned, The.gameLogic.GetCell(cell.column - i, cell.row), comboId);
                burned = BurnCandyOnLine(burned, The.gameLogic.GetCell(cell.column + i, cell.row), comboId); 
            } else {
                burned = BurnCandyOnLine(burned, The.gameLogic.GetCell(cell.column, cell.row - i), comboId);
                burned = BurnCandyOnLine(burned, The.gameLogic.GetCell(cell.column, cell.row + i), comboId);
            }            
            if (burned > 0) {
                yield return new WaitForSeconds(0.05f);
            }
        }
        Unlock();
    }

    /// <summary>
    /// Returns burned plus one when a burnable candy other than this one is burned, or when there
    /// is no burnable candy and ClearContent reports that something was cleared. For example,
    /// burned 0 with another candy in the cell returns 1; null cells and this candy's own cell
    /// return it unchanged.
    /// </summary>
    int BurnCandyOnLine(int burned, Cell c, int comboId) {
        if (c != null) {            
            if (c.candy != null && c.CanBurnCandy()) {
                if (c.candy != this) {
                    // Burning with lineBurn set makes a bomb hit here take its two-stage blast
                    // path instead of Kill.
                    c.candy.BurnCoroutine(true, true, comboId);
                    burned++;
                }
			} else if (c.ClearContent(comboId)) {
                burned++;
            }
        }
        return burned;
    }

    public override ItemKind GetKind() {
        return ItemKind.LineCandy;
    }

    public override bool CanExplode() {
		return true;
	}

    /// <summary>
    /// Each call plays a sound and spawns two waves at the cell's world position, using the wide
    /// prefabs for the bomb combo.
    /// </summary>
    internal void CreateEffect(Cell cell, LineCandyOrientation orientation, bool wide) {
        if (!effect) {
            return;
        }
        Vector3 position = The.gameLogic.GetGlobalPositionFromLocal(cell.position);
        SoundUtils.PlaySound(SoundFxManager.instance.whopSound, 1f);
        if (orientation == LineCandyOrientation.Horizontal) {
            GameObject wave = (GameObject)(Instantiate((wide ? GamePrefabs.instance.horWideWavePrefab : GamePrefabs.instance.horWavePrefab), position, Quaternion.identity));
            Destroy(wave, 1f);
            iTween.MoveBy(wave, new Vector3(18f, 0f, 0f), 8f);
            GameObject backWave = (GameObject)(Instantiate((wide ? GamePrefabs.instance.horWideWavePrefab : GamePrefabs.instance.horWavePrefab), position, Quaternion.identity));
            // The second wave is turned 180 degrees about z so that it mirrors the first. Each
            // wave is destroyed after 1 second, long before its 8-second move ends.
            backWave.transform.localEulerAngles = new Vector3(0, 0, 180);
            Destroy(backWave, 1f);
            iTween.MoveBy(backWave, new Vector3(18f, 0f, 0f), 8f);
        } else {
            GameObject wave = (GameObject)(Instantiate((wide ? GamePrefabs.instance.verWideWavePrefab : GamePrefabs.instance.verWavePrefab), position, Quaternion.identity));
            Destroy(wave, 1f);
            iTween.MoveBy(wave, new Vector3(0f, 18f, 0f), 8f);
            GameObject backWave = (GameObject)(Instantiate((wide ? GamePrefabs.instance.verWideWavePrefab : GamePrefabs.instance.verWavePrefab), position, Quaternion.identity));
            backWave.transform.localEulerAngles = new Vector3(0, 0, 180);
            Destroy(backWave, 1f);
            iTween.MoveBy(backWave, new Vector3(0f, 18f, 0f), 8f);
        }
    }

    public override int GetScore() {
        // Scores one normal candy kill per cell on the cleared line; a horizontal candy on a board
        // 9 columns wide scores 9 times normalCandyKill.
        int number = orientation == LineCandyOrientation.Vertical ? The.level.numberOfRows : The.level.numberOfColumns;
        return ScoresSetup.normalCandyKill * number;
    }

    public override int GetEstimatedScore() {
        return 100;
    }

    /// <summary>
    /// Matches a generic line target or the target for its own orientation, and the colour must
    /// equal the target's unless the candy's colour is Random.
    /// </summary>
    public override bool Fit(ItemCount target) {
        ColorKind color = GetColor();
        return (target.ItemKind == ItemKind.LineCandy || (target.ItemKind == ItemKind.LineHorizontal && orientation == LineCandyOrientation.Horizontal || target.ItemKind == ItemKind.LineVertical && orientation == LineCandyOrientation.Vertical)) && (target.Color == color || color == ColorKind.Random);
    }
}
