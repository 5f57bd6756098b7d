/*
 * A blocker filling a 2x2 block of cells that can't be swapped, moved, burned or exploded, and is
 * worn down only by kills next to it. It starts with eight lives and shows one child renderer per
 * damage stage. Each distinct combo id costs one life. The last life frees the three extra cells,
 * kills the cake and lowers the pyramid count that ManualStart raised.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CakeCandy : CandyObject
{

	private const int MaxLives = 8;
	
	private int lives;
	private ArrayList combos;

	public CakeCandy()
	{
	}
	
	/// <summary>
	/// Must run before OnNeighbourKilled, which needs combos; the cells at column+1, row+1 and both
	/// must exist.
	/// </summary>
	public void ManualStart(Cell cell)
	{
		base.ManualStart(cell);
		SetSecondaryCells(this);

		foreach (Transform child in transform)
		{
			child.gameObject.renderer.enabled = false;
		}
		transform.GetChild(0).gameObject.renderer.enabled = true;
		lives = MaxLives;
		combos = new ArrayList();

		The.gameLogic.TotalNoOfPyramids = The.gameLogic.TotalNoOfPyramids + 1;
	}

	private void SetSecondaryCells(CandyObject candy)
	{
		The.gameLogic.GetCell(Cell.column + 1, Cell.row).candy = candy;
		The.gameLogic.GetCell(Cell.column + 1, Cell.row + 1).candy = candy;
		The.gameLogic.GetCell(Cell.column, Cell.row + 1).candy = candy;
	}

	protected override bool ActivateOnSwapPrivate(CandyObject b)
	{
		return false;
	}

	public override bool SuitableForMovingJelly()
	{
		return false;
	}

	public override bool CanSwap(CandyObject b)
	{
		return false;
	}

	protected override IEnumerator BurnPrivate(bool scores, bool lineBurn, int comboId)
	{
		yield break;
	}

	public override bool CanBurn()
	{
		return false;
	}

	public override void OnNeighbourKilled(int comboId)
	{
		// Several kills in one combo cost a single life.
		if (combos.Contains(comboId))
		{
			return;
		}
		combos.Add(comboId);

		lives--;
		if (lives > 0)
		{
			// After the first hit lives is 7, so child 0 is hidden and child 1 shown; with 1 life
			// left, child 7 is shown.
			transform.GetChild(MaxLives - lives - 1).gameObject.renderer.enabled = false;
			transform.GetChild(MaxLives - lives).gameObject.renderer.enabled = true;
			The.gameLogic.AddScoreNoMult(ScoresSetup.cakeCandyHurt, gameObject, GetColor(), true);
		}
		else
		{
			// The extra cells are cleared so they are empty once the cake dies.
			SetSecondaryCells(null);
			CandyKill(true, false, false, comboId);
			The.gameLogic.AddScoreNoMult(ScoresSetup.cakeCandyKill, gameObject, GetColor(), true);
			The.gameLogic.TotalNoOfPyramids = The.gameLogic.TotalNoOfPyramids - 1;
		}
	}

	public override void CheckBurnPrivate(bool forced)
	{
	}

	public override ItemKind GetKind()
	{
		return ItemKind.Cake;
	}

	public override ColorKind GetColor()
	{
		return ColorKind.Random;
	}

	public override bool CanExplode()
	{
		return false;
	}

	public override bool CanShuffle()
	{
		return false;
	}

	public override bool CanMoveInternal()
	{
		return false;
	}

	public override int GetEstimatedScore()
	{
		return 1000;
	}

	public override int GetScore()
	{
		// Value still left in the cake: for example, at full lives this is 7 hurts plus the kill
		// score, as the last life gives the kill score alone.
		return ScoresSetup.cakeCandyHurt * (lives - 1) + ScoresSetup.cakeCandyKill;
	}
}
