/*
 * A special candy whose swap reaction depends on the partner's type. Each burn routine locks the
 * candy, input or falling, then walks the board. Every matching cell is either burned or has its
 * content cleared, with a zap effect and a short delay between cells, and the locks are released
 * at the end. When the candy is burned by other means, it runs the single-colour sweep with a
 * random colour. Unless it is created silently, it stays locked until its creation effect's
 * particles finish, through a CandyEffect callback.
 */
using UnityEngine;
using System.Collections;

public class UniversalCandy : CandyObject {
	public void ManualStart(Cell cell, bool silent) {
		ManualStart(cell);

		if (!silent) {
			GameObject creationEffect = (GameObject) GameObject.Instantiate (GamePrefabs.instance.megaCandyCreation, transform.position, Quaternion.identity);
			// The lock is taken before the effect starts. CandyEffect calls UnlockThis once the
			// particle duration has elapsed.
			LockThis ();
			creationEffect.AddComponent<CandyEffect> ().ManualStart (UnlockThis);
			SoundUtils.PlaySound(SoundFxManager.instance.TransformToMegaGem);
		}
	}

	public override bool CanSwap(CandyObject b) {
		return (b is NormalCandy) || (b is UniversalCandy) || (b is FantikCandy) || (b is LineCandy) || (b is JokerCandy);
	}

	protected override bool ActivateOnSwapPrivate(CandyObject b) {
		NormalCandy normal = b as NormalCandy;
		LineCandy line = b as LineCandy;
		FantikCandy fantik = b as FantikCandy;
		UniversalCandy universal = b as UniversalCandy;
		JokerCandy joker = b as JokerCandy;

		// The explosion effect spawns whatever the partner is.
		GameObject.Instantiate (GamePrefabs.instance.megaCandyExplosion, transform.position, Quaternion.identity);

		// One combo id is shared by every burn that this swap triggers.
		int comboId = The.gameLogic.GenerateComboId ();

		// The partner types are tested in this order and only the first match runs. The method
		// returns true even when no branch matches.
		if (normal != null) {
			StartCoroutine (BurnNormal (normal.Color, comboId));
		} else if (joker != null) {
			StartCoroutine (BurnUniversal (joker, comboId));
		} else if (line != null) {
			StartCoroutine (BurnLine (line.Color, line, comboId));
		} else if (fantik != null) {
			StartCoroutine (BurnFantik (fantik.Color, b.Cell, comboId));
		} else if (universal) {
            StartCoroutine(BurnUniversal(universal, comboId));
        }

		return true;
	}

	IEnumerator BurnLine(ColorKind color, LineCandy lineCandy, int comboId) {
        // LOCK ALL
        this.LockThis ();
		this.Lock ();
		this.CandyKill (true, false, true, comboId);
		lineCandy.Kill ();

		// PARSE BOARD
		foreach (Cell cell in The.gameLogic.cells) {
			BaseColorCandy candy = cell.candy as BaseColorCandy;
			// Existing line candies are skipped. Every other candy that fits the colour is
			// replaced by a new line candy of that colour.
			if (candy is LineCandy)
				continue;
			if (candy != null && candy.FitColor (color)) {
				candy.KillSilent (true, false);
				cell.AddLineCandy (color, null, null, true);
				// Activation stays off until the second pass turns it back on just before burning
				// each candy.
				cell.candy.activationDisabled = true;
				InstanciateElectricEffect (cell.candy.transform);
				SoundUtils.PlaySound (SoundFxManager.instance.tickSound);
				yield return new WaitForSeconds (0.15f);
			}
		}

		// UNLOCK FALL
		Unlock ();

		// PARSE BOARD
		foreach (Cell cell in The.gameLogic.cells) {
			BaseColorCandy candy = cell.candy as BaseColorCandy;
			// Only logs the mismatch; these candies are then skipped.
			if (candy != null && candy.GetColor() == color && !candy.FitColor(color)) {
				Debug.Log(candy + " same color but does not fit!");
			}
			if (candy != null && candy.FitColor (color)) {
				candy.activationDisabled = false;
				candy.BurnCoroutine (true, false, comboId);
				yield return new WaitForSeconds (0.15f);
			}
		}

		// UNLOCK ALL
		UnlockThis ();
        Kill();
    }

	IEnumerator BurnNormal(ColorKind color, int comboId) {
        // LOCK ALL
        LockThis ();
		LockFall ();

		// PARSE BOARD
		foreach (Cell cell in The.gameLogic.cells) {
			if (cell.candy == null)
				continue;

			BaseColorCandy candy = cell.candy as BaseColorCandy;
			if (candy != null && candy.FitColor (color)) {
				InstanciateElectricEffect (cell.candy.transform);
				// Cells that do not allow a burn have their content cleared instead.
				if (cell.CanBurnCandy ()) {
					cell.candy.BurnCoroutine (true, true, comboId: comboId);					
				} else {
					cell.ClearContent (comboId);
				}
				yield return new WaitForSeconds (0.05f);
			}
		}
		// Gives the started burns half a second before falling and this candy are unlocked and it
		// kills itself.
		yield return new WaitForSeconds (0.5f);

		// UNLOCK ALL
		UnlockFall ();
        UnlockThis();

        CandyKill(true, false, true, comboId);
    }

	IEnumerator BurnUniversal(CandyObject another, int comboId) {
        // The partner is killed first, and the sweep skips both the partner and this candy.
        another.Kill();

		// LOCK ALL
		LockThis ();
		CandyKill (true, false, true, comboId);

		// PARSE BOARD
		for(int x = 0; x < The.level.numberOfColumns; ++x)
			for(int y = 0; y < The.level.numberOfRows; ++y) {
				// Goes column by column; cells that GetCell returns as null and empty cells are
				// skipped.
				Cell cell = The.gameLogic.GetCell (x, y);
				if (cell != null && cell.candy != null && cell.candy != this && cell.candy != another) {
					InstanciateElectricEffect (cell.candy.transform);
					if (cell.CanBurnCandy ()) {
						cell.candy.BurnCoroutine (true, true, comboId: comboId);
					} else {
						cell.ClearContent (comboId);
					}
					yield return new WaitForSeconds (0.035f);
				}
			}

        // UNLOCK ALL
        UnlockThis ();
	}


	IEnumerator BurnFantik(ColorKind color, Cell swappedCell, int comboId) {
        // LOCK ALL
        BlockInput ();
		swappedCell.candy.CandyKill (true, true, true, comboId);

		// PARSE BOARD
		foreach (Cell cell in The.gameLogic.cells) {
			if (cell.candy == null)
				continue;
			BaseColorCandy candy = cell.candy as BaseColorCandy;
			if (candy != null && candy.FitColor (color)) {
				InstanciateElectricEffect (cell.candy.transform);
				if (cell.CanBurnCandy ()) {
					cell.candy.BurnCoroutine (true, true, comboId: comboId);
				} else {
					cell.ClearContent (comboId);
				}
				yield return new WaitForSeconds (0.05f);
			}
		}
		// After a one-second pause, waits frame by frame until the game logic reports ready.
		yield return new WaitForSeconds (1f);

		// WAIT UNTIL IDLE
		while (!The.gameLogic.IsReady())
			yield return null;

		// UNLOCK ALL
		if(swappedCell.candy != null && CanSwap(swappedCell.candy))
            ActivateOnSwapPrivate (swappedCell.candy);
		UnblockInput ();
    }

	protected override IEnumerator BurnPrivate(bool scores, bool lineBurn, int comboId) {
		Lock ();
		// Waits for the full random-colour sweep to finish before unlocking and killing itself.
		yield return StartCoroutine (BurnNormal (The.gameLogic.GetRandomColor (), comboId: comboId));
		Unlock ();
		Kill ();
	}

	public override bool CanBurn() {
		// Burnable as soon as any neighbour cell holds a candy.
		foreach (GameLogic.XY n in GameLogic.Neighbours) {
			CandyObject candy = GetNeighbour (n.x, n.y);
			if (candy != null) {
				return true;
			}
		}
		return false;
	}

	public override void CheckBurnPrivate(bool forced) {}

	public override ItemKind GetKind() {
		return ItemKind.Mega;
	}

	public override ColorKind GetColor() {
		return ColorKind.Random;
	}

	public override bool CanExplode() {
		return true;
    }

    void InstanciateElectricEffect(Transform target) {

        SoundUtils.PlaySound(SoundFxManager.instance.electricZapSound);

        Vector3 tp = target.position;
        Vector3 bp = transform.position;
        // The bolt sits at the midpoint and is pushed one unit toward negative z.
        Vector3 mid = (bp + tp) * 0.5f + new Vector3(0, 0, -1);
        GameObject bolt = (GameObject) GameObject.Instantiate (GamePrefabs.instance.electricFieldPrefab, mid, Quaternion.identity);
        // The bolt's x scale is stretched to the planar distance between this candy and the
        // target.
        bolt.transform.localScale = new Vector3(Vector2.Distance(bp, tp), bolt.transform.localScale.y, bolt.transform.localScale.z);
        bolt.transform.rotation = Quaternion.LookRotation(bp - tp);
        // Takes the x euler angle of a look rotation from target to source, and mirrors it when
        // the target lies to the left. It then applies that angle as a z-only rotation.
        float angle = bolt.transform.localEulerAngles.x;
        if (tp.x < bp.x)
            angle = 180 - angle;
        bolt.transform.localEulerAngles = new Vector3(0, 0, angle);

        float time = 0.3f;

        // With time 0.3, the four timeouts fire at 60, 120, 180 and 240 ms, flipping the x and y
        // scale in turn. Each checks for null because the bolt is destroyed at 0.3 seconds.
        UIUtils.SetTimeout (() => {
            if(bolt != null)
                bolt.transform.localScale = new Vector3(-bolt.transform.localScale.x, bolt.transform.localScale.y);
        }, (int)(time / 5f * 1f * 1000));
        UIUtils.SetTimeout (() => {
            if(bolt != null)
                bolt.transform.localScale = new Vector3(bolt.transform.localScale.x, -bolt.transform.localScale.y);
        }, (int)(time / 5f * 2f * 1000));
        UIUtils.SetTimeout (() => {
            if(bolt != null)
                bolt.transform.localScale = new Vector3(-bolt.transform.localScale.x, bolt.transform.localScale.y);
        }, (int)(time / 5f * 3f * 1000));
        UIUtils.SetTimeout (() => {
            if(bolt != null)
                bolt.transform.localScale = new Vector3(bolt.transform.localScale.x, -bolt.transform.localScale.y);
        }, (int)(time / 5f * 4f * 1000));

        Destroy(bolt, time);
    }

	public override int GetScore() {
		return ScoresSetup.universalCandyActivate;
	}

	public override int GetEstimatedScore() {
		// A fixed estimate, separate from the configured activation score.
		return 150;
	}

}
