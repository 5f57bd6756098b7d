/*
 * Acts as a placeholder candy that can always be swapped but never burns, explodes or activates on
 * swap, reporting Dummy kind and Random color.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class DummyCandy : CandyObject
{

	public void ManualStart(Cell cell)
	{
		base.ManualStart(cell);
	}

	public override bool CanSwap(CandyObject b)
	{
		return true;
	}

	protected override bool ActivateOnSwapPrivate(CandyObject b)
	{
		return false;
	}

	protected override IEnumerator BurnPrivate(bool scores, bool lineBurn, int comboId)
	{
		// Waits one frame and does nothing else.
		yield return null;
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
		return ItemKind.Dummy;
	}

	public override ColorKind GetColor()
	{
		return ColorKind.Random;
	}

	public override bool CanExplode()
	{
		return false;
	}
}
