/*
 * Implements a bomb candy that clears the square of cells around it, usually in two stages. Being
 * burned by a line, killed, or swapped with another bomb calls ActivateBomb, which arms the bomb
 * and records its radius and delay. Every Update of a live bomb waits until the game logic reports
 * ready, then scans the whole board and calls CheckBomb on each FantikCandy, which starts the
 * armed explosion. The visual level switches from 1 to 2 once the bomb is armed, running or
 * killed.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FantikCandy : ColorCandy {

    /// <summary>
    /// bombActivated means armed and waiting for CheckBomb, bombStarted runs from CheckBomb until
    /// the Bomb coroutine ends, and bombRadius and bombWait are the values ActivateBomb saved for
    /// that delayed explosion.
    /// </summary>
    bool bombActivated;
    bool bombStarted;
    int bombRadius;
    bool bombWait;

    public ParticleSystem Level1Particles;
    public TweenRotation Level1TweenRotation;

    public ParticleSystem Level2Particles;
    public TweenRotation Level2TweenRotation;

    /// <summary>
    /// Starts at 0, so the first SetLevel1 call always applies its toggles; after that it stops
    /// Update from re-toggling the objects every frame.
    /// </summary>
    int currentLevel;

    public void ManualStart(Cell cell, ColorKind color, bool silent) {        
        ManualStart(cell, color);
        if (!silent) {
            SoundUtils.PlaySound(SoundFxManager.instance.TransformToFantik, 1f);
        }
        if (Level1Particles != null) {
            Level1Particles.startSize *= GameGui.instance.boardScale;
        }
        if (Level2Particles != null) {
            Level2Particles.startSize *= GameGui.instance.boardScale;
        }
        SetLevel1();
    }

    /// <summary>
    /// SetLevel1 and SetLevel2 turn on one level's particles and rotation and turn off the other's,
    /// skipping any reference left null.
    /// </summary>
    void SetLevel1() {
        if (currentLevel != 1) {
            if (Level1Particles != null) {
                Level1Particles.gameObject.SetActive(true);
            }
            if (Level1TweenRotation != null) {
                Level1TweenRotation.enabled = true;
            }
            if (Level2Particles != null) {
                Level2Particles.gameObject.SetActive(false);
            }
            if (Level2TweenRotation != null) {
                Level2TweenRotation.enabled = false;
            }
            currentLevel = 1;
        }
    }

    void SetLevel2() {
        if (currentLevel != 2) {
            if (Level1Particles != null) {
                Level1Particles.gameObject.SetActive(false);
            }
            if (Level1TweenRotation != null) {
                Level1TweenRotation.enabled = false;
            }
            if (Level2Particles != null) {
                Level2Particles.gameObject.SetActive(true);
            }
            if (Level2TweenRotation != null) {
                Level2TweenRotation.enabled = true;
            }
            currentLevel = 2;
        }
    }

    public override ItemKind GetKind() {
        return ItemKind.Fantik;
    }

    /// <summary>
    /// False once the bomb is armed, running or killed, so it cannot be triggered a second time.
    /// </summary>
    public override bool CanExplode() {
        return !bombActivated && !bombStarted && !killed;
	}

	/// <summary>
	/// For a line burn, the coroutine starts first and reaches the bombWait check before
	/// ActivateBomb sets it, so the radius-1 blast happens at once; ActivateBomb then arms a second
	/// radius-1 blast that CheckBomb fires after a 0.5 second delay.
	/// </summary>
	protected override IEnumerator BurnPrivate(bool scores, bool lineBurn, int comboId) {
        if (lineBurn) {
            StartCoroutine(Bomb(1, false, comboId));
            ActivateBomb(1, true, comboId);
        } else {
			Kill();
        }
        yield break;
	}
    
    /// <summary>
    /// Arms a single radius-1 blast with no delay, and does nothing if one is already armed or
    /// running. A combo id is created only when none is passed.
    /// </summary>
    public override void Kill(int? comboId = null) {
        if (!bombActivated && !bombStarted) {
            ActivateBomb(1, false, comboId != null ? comboId.Value : The.gameLogic.GenerateComboId());
        }
	}

	/// <summary>
	/// Counts the candy as killed and blocks input right away; CheckBomb unblocks input when it
	/// starts the armed explosion.
	/// </summary>
	void ActivateBomb(int radius, bool wait, int comboId) {
        OnCandyKilled(comboId, false);
        BlockInput();
        bombRadius = radius;
		bombActivated = true;
        bombWait = wait;
    }

    public override bool CanSwap(CandyObject b) {
        return b is FantikCandy || b  is LineCandy || base.CanSwap(b);
    }

    /// <summary>
    /// Two bombs swapped together each blast radius 2 (24 cells) at once and arm a second radius-2
    /// blast. A line candy takes over the swap through StartBurnFantik.
    /// </summary>
    protected override bool ActivateOnSwapPrivate(CandyObject b) {
        int comboId = The.gameLogic.GenerateComboId();
        FantikCandy f = b as FantikCandy;
        if (f != null) {
            BigBurn(comboId);
            f.BigBurn(comboId);
            return true;
        }
        LineCandy l = b as LineCandy;
        if (l != null) {
            l.StartBurnFantik(this, Cell, comboId);
            return true;
        }
        return false;
    }

    void BigBurn(int comboId) {
        StartCoroutine(Bomb(2, false, comboId));
        ActivateBomb(2, false, comboId);
    }

    /// <summary>
    /// Level 2 visuals show for any armed, running or dying bomb. Because each live bomb scans the
    /// whole board, bombs are still triggered after this one has been killed.
    /// </summary>
    void Update() {
        base.Update();
        if (killed || needToKill || bombStarted) {
            SetLevel2();
        } else if (bombActivated) {
            SetLevel2();
        } else {
            SetLevel1();
        }
        if (The.gameLogic.IsReady()) {
            if (!killed) {
                Cell[,] cells = The.gameLogic.cells;
                int rows = cells.GetLength(0);
                int columns = cells.GetLength(1);
                for (int r = 0; r < rows; r++) {
                    for (int c = 0; c < columns; c++) {
                        Cell cell = cells[r, c];
                        FantikCandy f = cell.candy as FantikCandy;
                        if (f != null) {
                            f.CheckBomb();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Runs only once per arming: clearing bombActivated and setting bombStarted makes any later
    /// call a no-op until Bomb finishes.
    /// </summary>
    void CheckBomb() {
        if (!bombStarted && bombActivated && !killed) {
            UnblockInput();
			bombStarted = true;
			bombActivated = false;
            StartCoroutine(Bomb(bombRadius, true, The.gameLogic.GenerateComboId()));
        }
    }

    /// <summary>
    /// The kill flag selects the second explosion prefab and removes the candy at the end, while
    /// the immediate blasts pass false and leave it armed. The effect component is given
    /// UnlockThis, which undoes the LockThis call here.
    /// </summary>
    IEnumerator Bomb(int radius, bool kill, int comboId) {
        BringToFrontRenderer();
        LockThis();
        if (bombWait) {
            yield return new WaitForSeconds(0.5f);
        }
        SoundUtils.PlaySound(SoundFxManager.instance.fantikExplodeSound, 1f);
        GameObject effect;
        if (!kill) {
            effect = Instantiate(GamePrefabs.instance.fantik1Explosion, transform.position, Quaternion.identity) as GameObject;
        } else {
            effect = Instantiate(GamePrefabs.instance.fantik2Explosion, transform.position, Quaternion.identity) as GameObject;
        }
        CandyEffect e = effect.AddComponent<CandyEffect>();
        e.ManualStart(UnlockThis);

        Cell cell = Cell;
        The.gameLogic.AddScoreNoMult(ScoresSetup.fantikCandyKill, gameObject, GetColor(), true);
        // Covers a (2r+1) by (2r+1) square minus the centre; radius 1 covers 8 cells, radius 2
        // covers 24. Positions that return no cell are skipped.
        for (int dx = -radius; dx <= radius; dx++) {
            for (int dy = -radius; dy <= radius; dy++) {
                if (dx != 0 || dy != 0) {
                    Cell c = The.gameLogic.GetCell(cell.column + dx, cell.row + dy);
                    if (c != null) {
                        // Passing lineBurn as true means a neighbouring bomb runs its own
                        // two-stage blast, so bombs can chain.
                        if (c.candy != null && c.CanBurnCandy()) {
                            c.candy.BurnCoroutine(false, true, comboId);
                        } else {
                            c.ClearContent(comboId);
                        }
                    }
                }
            }
        }
		if (kill) {
			CandyKill(false, true, true, comboId);
		}
		bombStarted = false;
    }

    public override int GetEstimatedScore() {
        return 50;
    }

    public override int GetScore() {
        return ScoresSetup.fantikCandyKill;
    }
}
