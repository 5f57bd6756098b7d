/*
 * Colour-matching behaviour shared by candies: it measures runs of fitting neighbours along both
 * axes, judges swaps and fires matches. Swap checks swap the pair for a moment through the game
 * logic, ask the subclass hooks, then swap back. When a match is checked, nearby candies compare
 * their shapes so the best-placed one fires. That candy then runs coroutines that pull candies
 * together, burn them and leave a line, fantik or mega candy behind.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using System.Linq;

public abstract class BaseColorCandy : CandyObject
{

	private const float MergeTime = 0.4f;

	protected abstract bool CanBurnLine();
	
	protected abstract int GetBurnLineLength();

	protected abstract List<CandyObject> GetBurnAffectedCandies();

	public abstract bool FitColor(ColorKind checkColor);

	protected BaseColorCandy()
	{
	}
	
	/// <summary>
	/// Longest run through this candy, not counting itself: each axis sums both directions, e.g.
	/// two left plus one right gives 3. With checkReady, an unready match adds -10, so that axis
	/// drops well below any real length.
	/// </summary>
	protected int GetMaxLine(ColorKind checkColor, bool checkReady)
	{
		int xlen = GetMaxLineSegment(checkColor, 1, 0, checkReady) + GetMaxLineSegment(checkColor, -1, 0, checkReady);
		int ylen = GetMaxLineSegment(checkColor, 0, 1, checkReady) + GetMaxLineSegment(checkColor, 0, -1, checkReady);
		return Mathf.Max(xlen, ylen);
	}

	/// <summary>
	/// Candies of the longer axis, without this candy; on a tie the vertical axis wins. With
	/// checkReady, a direction that meets an unready match gives an empty list.
	/// </summary>
	protected List<CandyObject> GetMaxLineCandies(ColorKind checkColor, bool checkReady)
	{
		List<CandyObject> xPos = GetMaxLineSegmentCandies(checkColor, 1, 0, checkReady);
		List<CandyObject> xNeg = GetMaxLineSegmentCandies(checkColor, -1, 0, checkReady);
		List<CandyObject> yPos = GetMaxLineSegmentCandies(checkColor, 0, 1, checkReady);
		List<CandyObject> yNeg = GetMaxLineSegmentCandies(checkColor, 0, -1, checkReady);

		if (xPos.Count + xNeg.Count > yPos.Count + yNeg.Count)
		{
			xPos.AddRange(xNeg);
			return xPos;
		}
		else
		{
			yPos.AddRange(yNeg);
			return yPos;
		}
	}
	
	/// <summary>
	/// Steps outward one cell at a time, counting consecutive colour candies that fit checkColor,
	/// and stops at the first that doesn't. If checkReady and a fitting one isn't Ready, it returns
	/// -10 so that sums built from it fall below zero.
	/// </summary>
	protected int GetMaxLineSegment(ColorKind checkColor, int dx, int dy, bool checkReady)
	{
		int len = 0;
		int x = 0, y = 0;
		while (true)
		{
			x += dx;
			y += dy;
			var neighbour = GetNeighbour(x, y);
			var color = neighbour as BaseColorCandy;
			if (color != null && color.FitColor(checkColor))
			{
				if (checkReady && !neighbour.Ready)
				{
					return -10;
				}
				len++;
			}
			else
			{
				break;
			}
		}
		return len;
	}

	protected List<CandyObject> GetMaxLineSegmentCandies(ColorKind checkColor, int dx, int dy, bool checkReady)
	{
		List<CandyObject> resultList = new List<CandyObject>();
		int x = 0, y = 0;
		while (true)
		{
			x += dx;
			y += dy;
			var neighbour = GetNeighbour(x, y);
			var color = neighbour as BaseColorCandy;
			if (color != null && color.FitColor(checkColor))
			{
				if (checkReady && !neighbour.Ready)
				{
					return new List<CandyObject>();
				}
				resultList.Add(neighbour);
			}
			else
			{
				break;
			}
		}
		return resultList;
	}

	/// <summary>
	/// The second SwapCandyTemp undoes the first, so the board is restored before returning. Both
	/// sides are tested in their swapped places because either may form the match; against a
	/// HarvestCandy only this side is tested, and any other partner gives false.
	/// </summary>
	public override bool CanSwap(CandyObject b)
	{
		var other = b as BaseColorCandy;
		if (other != null)
		{
			The.gameLogic.SwapCandyTemp(this, b);
			bool thisBurns = CanBurnLine();
			bool otherBurns = other.CanBurnLine();
			The.gameLogic.SwapCandyTemp(this, b);
			return thisBurns || otherBurns;
		}
		var cage = b as HarvestCandy;
		if (cage != null)
		{
			The.gameLogic.SwapCandyTemp(this, b);
			bool thisBurns = CanBurnLine();
			The.gameLogic.SwapCandyTemp(this, b);
			return thisBurns;
		}
		return false;
	}

	/// <summary>
	/// Tries the swap, scores each side's run, keeps the better score and restores the board;
	/// partners that aren't colour candies score 0.
	/// </summary>
	public override int GetSwapEstimation(CandyObject b)
	{
		var other = b as BaseColorCandy;
		if (other != null)
		{
			The.gameLogic.SwapCandyTemp(this, b);
			int thisLength = GetBurnLineLength();
			int otherLength = other.GetBurnLineLength();
			List<CandyObject> thisAffected = GetBurnAffectedCandies();
			List<CandyObject> otherAffected = other.GetBurnAffectedCandies();
			int thisEstimation = CanBurnLine() ? GetLineSwapEstimation(thisLength, thisAffected) : 0;
			int otherEstimation = other.CanBurnLine() ? GetLineSwapEstimation(otherLength, otherAffected) : 0;
			The.gameLogic.SwapCandyTemp(this, b);
			return Mathf.Max(thisEstimation, otherEstimation);
		}
		return 0;
	}

	/// <summary>
	/// Runs under 3 score 0; a run of 4 adds 200, 5 or more adds 400, 3 adds no bonus. Each
	/// affected candy adds its cell's score, and each distinct nearby cell not holding an affected
	/// candy adds its neighbour score once, e.g. an empty cell beside two affected candies counts
	/// one time.
	/// </summary>
	private int GetLineSwapEstimation(int maxLine, List<CandyObject> affected)
	{
		int estimation = 0;
		if (maxLine < 3)
		{
			return 0;
		}
		if (maxLine == 4)
		{
			estimation += 200;
		}
		else if (maxLine >= 5)
		{
			estimation += 400;
		}
		HashSet<Cell> visitedCells = new HashSet<Cell>();
		foreach (CandyObject candyObject in affected)
		{
			estimation += candyObject.Cell.GetEstimatedScore();
			foreach (GameLogic.XY xy in GameLogic.Neighbours)
			{
				var cell = The.gameLogic.GetCell(candyObject.Cell.column + xy.x, candyObject.Cell.row + xy.y);
				if (cell == null)
				{
					continue;
				}
				if (cell.candy != null && affected.Contains(cell.candy))
				{
					continue;
				}
				if (!visitedCells.Contains(cell))
				{
					visitedCells.Add(cell);
					estimation += cell.GetNeighbourEstimatedScore();
				}
			}
		}
		return estimation;
	}

	protected override IEnumerator BurnPrivate(bool scores, bool lineBurn, int comboId)
	{
		if (scores)
		{
			The.gameLogic.AddScoreNoMult(ScoresSetup.normalCandyKill, gameObject, GetColor(), true);
		}
		Kill(comboId);
		yield break;
	}

	/// <summary>
	/// Adds 1 for this candy, so a match needs two more fitting neighbours on one axis; with
	/// checkReady the -10 sentinel keeps an unsettled axis under 3.
	/// </summary>
	protected bool CanBurnWithColor(ColorKind color, bool checkReady)
	{
		int maxLineXOffset = GetMaxLineSegment(color, 1, 0, checkReady);
		int maxLineXNeg = GetMaxLineSegment(color, -1, 0, checkReady);
		int maxLineYOffset = GetMaxLineSegment(color, 0, 1, checkReady);
		int maxLineYNeg = GetMaxLineSegment(color, 0, -1, checkReady);
		int xLine = maxLineXOffset + maxLineXNeg + 1;
		int yLine = maxLineYOffset + maxLineYNeg + 1;
		return xLine >= 3 || yLine >= 3;
	}

	protected void CheckBurnPrivateWithColor(ColorKind color, bool forced)
	{
		if (!forced)
		{
			// Unless forced, a candy that can still fall or isn't Ready does not fire.
			if (CanFallDown() || !Ready)
			{
				return;
			}
		}
		int maxLineXOffset = GetMaxLineSegment(color, 1, 0, true);
		int maxLineXNeg = GetMaxLineSegment(color, -1, 0, true);
		int maxLineYOffset = GetMaxLineSegment(color, 0, 1, true);
		int maxLineYNeg = GetMaxLineSegment(color, 0, -1, true);
		int xLine = maxLineXOffset + maxLineXNeg + 1;
		int yLine = maxLineYOffset + maxLineYNeg + 1;
		if (xLine <= 2 && yLine <= 2)
		{
			return;
		}
		// A long enough axis exists but some run is still settling, so the check is retried later
		// instead of firing a partial match.
		if (maxLineXOffset < 0 || maxLineYOffset < 0 || maxLineXNeg < 0 || maxLineYNeg < 0)
		{
			ScheduleCheckBurn();
			return;
		}
		// Neighbours up to three cells out in each Neighbours direction are ranked; each one that
		// beats the best so far is told to check itself, and if any beat this candy, this candy
		// defers.
		int curStatus = GetBurnEstimation(color);

		int maxStatus = curStatus;
		for (int i = 1; i <= 3; i++)
		{
			foreach (GameLogic.XY xy in GameLogic.Neighbours)
			{
				BaseColorCandy colorCandy = GetNeighbour(xy.x * i, xy.y * i) as BaseColorCandy;
				if (colorCandy == null)
				{
					continue;
				}
				int estimation = colorCandy.GetBurnEstimation(color);
				if (estimation > maxStatus)
				{
					colorCandy.ScheduleCheckBurn();
					maxStatus = estimation;
				}
			}
		}
		if (curStatus < maxStatus)
		{
			ScheduleCheckBurn();
			return;
		}

		// Every coroutine below shares this combo id.
		int cid = The.gameLogic.GenerateComboId();

		// A run of 5 or more wins: a matching crossing axis burns as two arms that skip offset 0
		// and don't kill this candy, while the long line includes and kills it.
		if (xLine >= 5)
		{
			if (yLine >= 3)
			{
				The.gameLogic.StartCoroutine(ActivateLine(0, 1, -maxLineYNeg, -1, color, false, cid));
				The.gameLogic.StartCoroutine(ActivateLine(0, 1, 1, maxLineYOffset, color, false, cid));
			}
			The.gameLogic.StartCoroutine(ActivateLine(1, 0, -maxLineXNeg, maxLineXOffset, color, true, cid));
		}
		else if (yLine >= 5)
		{
			if (xLine >= 3)
			{
				The.gameLogic.StartCoroutine(ActivateLine(1, 0, -maxLineXNeg, -1, color, false, cid));
				The.gameLogic.StartCoroutine(ActivateLine(1, 0, 1, maxLineXOffset, color, false, cid));
			}
			The.gameLogic.StartCoroutine(ActivateLine(0, 1, -maxLineYNeg, maxLineYOffset, color, true, cid));
		}
		else if (xLine >= 3 && yLine >= 3)
		{
			// Both axes match but neither reaches 5, e.g. an L or T of 3 and 4.
			The.gameLogic.StartCoroutine(ActivateFantik(-maxLineXNeg, maxLineXOffset, -maxLineYNeg, maxLineYOffset, color, cid));
		}
		else if (xLine >= 3)
		{
			The.gameLogic.StartCoroutine(ActivateLine(1, 0, -maxLineXNeg, maxLineXOffset, color, true, cid));
		}
		else if (yLine >= 3)
		{
			The.gameLogic.StartCoroutine(ActivateLine(0, 1, -maxLineYNeg, maxLineYOffset, color, true, cid));
		}
	}

	/// <summary>
	/// Ranks the shape: 5 for a run of 5 or more, 4 for a cross, 3 for a run of 4, 1 for a run of
	/// 3, else 0. The order of tests matters: xLine 4 with yLine 3 ranks 4, since the cross is
	/// tested first.
	/// </summary>
	protected int GetBurnEstimation(ColorKind color)
	{
		if (!FitColor(color))
		{
			return 0;
		}
		int maxLineXOffset = GetMaxLineSegment(color, 1, 0, true);
		int maxLineXNeg = GetMaxLineSegment(color, -1, 0, true);
		int maxLineYOffset = GetMaxLineSegment(color, 0, 1, true);
		int maxLineYNeg = GetMaxLineSegment(color, 0, -1, true);
		int xLine = maxLineXOffset + maxLineXNeg + 1;
		int yLine = maxLineYOffset + maxLineYNeg + 1;
		if (xLine >= 5 || yLine >= 5)
		{
			return 5;
		}
		if (xLine >= 3 && yLine >= 3)
		{
			return 4;
		}
		if (xLine >= 4 || yLine >= 4)
		{
			return 3;
		}
		if (xLine >= 3 || yLine >= 3)
		{
			return 1;
		}
		return 0;
	}

	/// <summary>
	/// Every candy on the cross is pre-killed and locked, unlocked NormalCandies slide to this cell
	/// over MergeTime, then all are unlocked and burned, this candy last. A fantik candy goes to
	/// the first eligible cell, this one first.
	/// </summary>
	private IEnumerator ActivateFantik(int x1, int x2, int y1, int y2, ColorKind color, int comboId)
	{
		List<Cell> possibleCells = new List<Cell>() { Cell };
		List<CandyObject> candies = new List<CandyObject>();
		List<CandyObject> allCandies = new List<CandyObject>();
		for (int x = x1; x <= x2; x++)
		{
			CandyObject candy = GetNeighbour(x, 0);
			if (candy != null)
			{
				allCandies.Add(candy);
			}
			if (candy is NormalCandy && !candy.IsLocked())
			{
				candies.Add(candy);
			}
			if (candy != null && candy != this)
			{
				possibleCells.Add(candy.Cell);
			}
		}

		for (int y = y1; y <= y2; y++)
		{
			// Offset 0 was already visited by the horizontal loop.
			if (y == 0)
			{
				continue;
			}
			CandyObject candy = GetNeighbour(0, y);
			if (candy != null)
			{
				allCandies.Add(candy);
			}
			if (candy is NormalCandy && !candy.IsLocked())
			{
				candies.Add(candy);
			}
			if (candy != null && candy != this)
			{
				possibleCells.Add(candy.Cell);
			}
		}

		Timer t = new Timer(MergeTime);
		Cell flyTo = this.Cell;

		foreach (CandyObject candy in allCandies)
		{
			candy.PreKillCandy(comboId);
			candy.Lock();
		}
		while (!t.IsEnded())
		{
			foreach (CandyObject candyObject in candies)
			{
				if (candyObject != null && candyObject.Cell != null && !candyObject.survivesCombo)
				{
					candyObject.transform.localPosition = Vector3.Lerp(
						candyObject.Cell.position, flyTo.position, GetMergeT(t));
				}
			}
			yield return null;
		}

		foreach (CandyObject baseColorCandy in allCandies)
		{
			if (baseColorCandy != null)
				baseColorCandy.Unlock();
		}

		foreach (CandyObject baseColorCandy in allCandies)
		{
			if (baseColorCandy != null && baseColorCandy != this && !baseColorCandy.survivesCombo)
			{
				baseColorCandy.BurnCoroutine(false, true, comboId);
			}
		}
		BurnCoroutine(false, true, comboId);

		PerformAtAnyCell(possibleCells, cell =>
		{
			cell.AddFantikCandy(color, null, false);
		});
		The.gameLogic.AddScore(ScoresSetup.fantikCandyActivate, gameObject, GetColor());
	}

	/// <summary>
	/// Cubic easing, slow then fast: at half time a candy has covered 0.125 of the way.
	/// </summary>
	private static float GetMergeT(Timer t)
	{
		return (float) Math.Pow(t.GetCompletePercent(), 3);
	}

	/// <summary>
	/// Runs the action on the first non-null cell that is empty or holds a NormalCandy, then stops;
	/// if none qualifies, nothing happens.
	/// </summary>
	private void PerformAtAnyCell(List<Cell> possibleCells, Action<Cell> action)
	{
		foreach (Cell cell in possibleCells)
		{
			if (cell == null)
			{
				continue;
			}
			if (cell.candy == null || cell.candy is NormalCandy)
			{
				action(cell);
				return;
			}
		}
	}

	/// <summary>
	/// This candy stays locked through the burn loop, which therefore skips it; it burns at the end
	/// only if kill is set. Arm calls pass ranges without 0 and kill false.
	/// </summary>
	private IEnumerator ActivateLine(int dx, int dy, int from, int to, ColorKind color, bool kill, int comboId)
	{
		Lock();

		// E.g. from -1 to 2 gives 4; an arm from 0 to -1 gives 0, so it burns and scores nothing.
		int totalBurned = to - from + 1;
		Cell flyTo = totalBurned >= 4 ? Cell : null;
		List<CandyObject> candies = new List<CandyObject>();
		for (int i = from; i <= to; i++)
		{
			CandyObject baseColorCandy = GetNeighbour(dx * i, dy * i);
			if (baseColorCandy != null && !baseColorCandy.IsLocked() && baseColorCandy is NormalCandy)
			{
				candies.Add(baseColorCandy);
			}
		}

		PreKillCandy(comboId);
		foreach (CandyObject baseColorCandy in candies)
		{
			baseColorCandy.PreKillCandy(comboId);
		}

		if (flyTo != null)
		{
			foreach (CandyObject baseColorCandy in candies)
			{
				baseColorCandy.Lock();
			}
			Timer t = new Timer(MergeTime);
			while (!t.IsEnded())
			{
				foreach (CandyObject candyObject in candies)
				{
					if (candyObject != null && candyObject.Cell != null && !candyObject.survivesCombo)
					{
						candyObject.transform.localPosition = Vector3.Lerp(
							candyObject.Cell.position, flyTo.position, GetMergeT(t));
					}
				}
				yield return null;
			}

			foreach (CandyObject baseColorCandy in candies)
			{
				if (baseColorCandy != null)
					baseColorCandy.Unlock();
			}
		}

		List<Cell> possibleCells = new List<Cell>() { Cell };
		for (int i = from; i <= to; i++)
		{
			CandyObject baseColorCandy = GetNeighbour(dx * i, dy * i);
			if (baseColorCandy != null)
			{
				possibleCells.Add(baseColorCandy.Cell);
				if (!baseColorCandy.IsLocked() && !baseColorCandy.survivesCombo)
				{
					baseColorCandy.BurnCoroutine(false, true, comboId);
				}
			}
		}

		// Run length picks the reward: 1 to 3 just scores, 4 also leaves a line candy along the
		// run, 5 or more leaves a mega candy.
		if (totalBurned > 0 && totalBurned <= 3)
		{
			The.gameLogic.AddScore(ScoresSetup.normalCandyKill, gameObject, GetColor());
		}
		else if (totalBurned == 4)
		{
			The.gameLogic.AddScore(ScoresSetup.lineCandyActivate, gameObject, GetColor());
			PerformAtAnyCell(possibleCells, cell =>
			{
                cell.AddLineCandy(color, dy == 0 ? LineCandyOrientation.Horizontal : LineCandyOrientation.Vertical, null, false);
			});
		}
		else if (totalBurned >= 5)
		{
			The.gameLogic.AddScore(ScoresSetup.universalCandyActivate, gameObject, GetColor());
			PerformAtAnyCell(possibleCells, cell =>
			{
				cell.AddMegaCandy(null, false);
			});
		}

		// If this candy was killed meanwhile, it is neither unlocked nor burned again.
		if (!killed)
		{
			Unlock();
		}
		if (!killed && kill && !survivesCombo)
		{
			BurnCoroutine(false, true, comboId);
		}
	}
}
