/*
 * A colored candy that stays in place: it cannot be swapped, burned, exploded, shuffled or used
 * for moving jelly. It is removed by harvesting once its cell has the collector flag set.
 * ManualStart stores the color before the base cell setup runs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class HarvestCandy : CandyObject
{
	internal ColorKind Color;

	public HarvestCandy()
	{
	}

	public void ManualStart(Cell cell, ColorKind color)
	{
		// Set before ManualStart(cell), so GetColor already returns the given color during and
		// after the base setup.
		Color = color;
		ManualStart(cell);
	}

	public override bool CanSwap(CandyObject b)
	{
		return false;
	}

	protected override bool ActivateOnSwapPrivate(CandyObject b)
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

	public override void CheckBurnPrivate(bool forced)
	{
	}

	public override ItemKind GetKind()
	{
		return ItemKind.Harvest;
	}

	public override ColorKind GetColor()
	{
		return Color;
	}

	public override bool CanExplode()
	{
		return false;
	}

	protected override bool CheckHarvest()
	{
		if (Cell.collector)
		{
			// Returning true tells the caller this candy was harvested on this check.
			Harvest();
			return true;
		}
		return false;
	}

	public override bool SuitableForMovingJelly()
	{
		return false;
	}

	public override bool CanShuffle()
	{
		return false;
	}

	public override int GetEstimatedScore()
	{
		// Ranks far above a normal candy's estimate of 10.
		return 10000;
	}

	public override int GetScore()
	{
		return ScoresSetup.harvestCandyCollect;
	}
}
