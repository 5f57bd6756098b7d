/*
 * Implements a jelly that sits on a board cell, is counted in the game's moving-jelly total while
 * alive, and gives score, sound and particles when cleared. Once per call, CheckMovingJelly lets
 * every uncaged jelly step onto one random neighbouring candy that accepts it, preferring normal
 * candies. Move swaps the cell's jelly reference at once, while a coroutine slides the object
 * across afterwards. The static dirtyCells list is shared by all jellies during one pass and
 * emptied at its end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovingJelly : CellContent
{
	static List<Cell> dirtyCells = new List<Cell>();

	public override void ManualStart(Cell cell) {
		base.ManualStart(cell);
		The.gameLogic.TotalNoOfMovingJellies++;
	}

	public override void Kill() {
		SoundUtils.PlaySound(SoundFxManager.instance.JellyDestoryed);
		The.gameLogic.AddScoreNoMult(
			ScoresSetup.movingJellyKill, gameObject, ColorKind.Random);

		// Destroy takes effect only at the end of the frame, so transform.position is still
		// readable for the particles below.
		KillSilent();
		Instantiate(
			GamePrefabs.instance.jellyParticles,
			transform.position, Quaternion.identity
		);
	}

	void KillSilent() {
		cell.movingJelly = null;
		Destroy(gameObject);
		The.gameLogic.TotalNoOfMovingJellies--;
	}

	public override void OnCandyKilled() {
		ClearContent();
	} //OnCandyKilled

	public override bool CanMove() {
		return false;
	} //CanMove

	public override void OnNeighbourKilled(int comboId) {}
	
	public override void ClearContent() {
		Kill();
	}

	public override int GetEstimatedScore() {
		return 500;
	}

	public override int GetNeighbourEstimatedScore() {
		return 0;
	}
	
	/// <summary>
	/// A jelly in a caged cell stays put.
	/// </summary>
	public bool CanSpread() {
		return !cell.cage;
	}

	public bool CanSpreadTo(CandyObject candy) {
		// Excluding dirty cells stops a jelly from moving into a cell another jelly left earlier
		// in the same pass.
		return candy != null
				&& candy.CanMove()
				&& candy.SuitableForMovingJelly()
				&& !candy.Cell.cage
				&& candy.Cell.movingJelly == null
				&& !dirtyCells.Contains(candy.Cell);
	}

	public static void CheckMovingJelly() {
		MovingJelly[] movingJellies =
			(MovingJelly[])FindObjectsOfType(typeof(MovingJelly));
		foreach (MovingJelly jelly in movingJellies) {
			if (!jelly.CanSpread()) {
				continue;
			}
			HashSet<CandyObject> neighbours = new HashSet
				<CandyObject>();
			foreach (GameLogic.XY xy in GameLogic.Neighbours) {
				CandyObject neighbour = jelly.cell.GetNeighbour(xy.x, xy.y);
				if (jelly.CanSpreadTo(neighbour) && neighbour is NormalCandy) {
					neighbours.Add(neighbour);
				}
			}
			// Only when no normal candy qualifies do other movable candies become targets.
			if (neighbours.Count == 0) {
				foreach (GameLogic.XY xy in GameLogic.Neighbours) {
					CandyObject neighbour = jelly.cell.GetNeighbour(xy.x, xy.y);
					if (jelly.CanSpreadTo(neighbour)) {
						neighbours.Add(neighbour);
					}
				}
			}
			if (neighbours.Count == 0) {
				continue;
			}
			int index = UnityEngine.Random.Range(0, neighbours.Count);
			// The set is copied to a list because a HashSet cannot be indexed.
			CandyObject target = new List<CandyObject>(neighbours)[index];
			// The source cell is marked dirty, not the target.
			dirtyCells.Add(jelly.cell);
			jelly.Move(target.Cell);
		}
		dirtyCells.Clear();
	}

	void Move(Cell cell) {
		this.cell.movingJelly = null;
		cell.movingJelly = this;
		this.cell = cell;
		StartCoroutine(MoveAnimation(cell, cell.position - transform.localPosition));
	}

	IEnumerator MoveAnimation(Cell cell, Vector3 direction) {
		float targetPath = direction.magnitude;
		direction = direction.normalized;
		float path = 0;
		float velocity = 7.5f;
		while (true) {
			// At 7.5 units per second and 60 fps each frame adds 0.125, so a 1-unit move breaks on
			// frame 8 after 0.875 units, and the snap below covers the rest.
			float currentPath = velocity * Time.deltaTime;
			path += currentPath;
			if (path >= targetPath) {
				break;
			}
			transform.localPosition += direction * currentPath;
			yield return null;
		}
		if (cell == null) {
			yield break;
		}
		transform.localPosition = cell.position;
	}
}
