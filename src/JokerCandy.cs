/*
 * A wildcard candy: it reports a Random color and FitColor accepts any color. It has no color of
 * its own, so every line check borrows the color of each neighbouring ColorCandy and tests the
 * line that color would form through this cell.
 */
using UnityEngine;
using System.Collections.Generic;

public class JokerCandy : BaseColorCandy
{
	public JokerCandy()
	{
	}

	public void ManualStart(Cell cell)
	{
		base.ManualStart(cell);
	}

	public override ItemKind GetKind()
	{
		return ItemKind.Joker;
	}

	public override ColorKind GetColor()
	{
		return ColorKind.Random;
	}

	protected override bool ActivateOnSwapPrivate(CandyObject b)
	{
		return false;
	}

	public override bool CanExplode()
	{
		return false;
	}

	protected override bool CanBurnLine()
	{
		// Needs a length of 3 or more, meaning the joker plus at least two matching candies.
		return GetBurnLineLength() >= 3;
	}

	protected override int GetBurnLineLength()
	{
		// The last qualifying neighbour sets the length, not the longest one. For example, lines
		// of 4 and then 2 give 3.
		var length = 0;
		foreach (var xy in GameLogic.Neighbours)
		{
			var candy = GetNeighbour(xy.x, xy.y) as ColorCandy;
			if (candy != null)
			{
				var candyLength = GetMaxLine(candy.Color, true);
				if (candyLength >= 2)
					length = candyLength + 1;
			}
		}
		return length;
	}

	protected override List<CandyObject> GetBurnAffectedCandies()
	{
		var result = new List<CandyObject>();
		foreach (var xy in GameLogic.Neighbours)
		{
			var candy = GetNeighbour(xy.x, xy.y) as ColorCandy;
			if (candy != null)
			{
				var candyLine = GetMaxLineCandies(candy.Color, true);
				if (candyLine.Count >= 2)
				{
					// As with the length, the last neighbour whose line has two or more candies
					// wins; the list stays empty if none qualifies.
					result = candyLine;
					result.Add(this);
				}
			}
		}
		return result;
	}

	public override bool FitColor(ColorKind checkColor)
	{
		return true;
	}

	public override bool CanBurn()
	{
		// Returns true at the first neighbour color that CanBurnWithColor accepts.
		foreach (var xy in GameLogic.Neighbours)
		{
			var candy = GetNeighbour(xy.x, xy.y) as ColorCandy;
			if (candy != null)
				if (CanBurnWithColor(candy.Color, false))
					return true;
		}
		return false;
	}

	public override void CheckBurnPrivate(bool forced)
	{
		foreach (var xy in GameLogic.Neighbours)
		{
			var candy = GetNeighbour(xy.x, xy.y) as ColorCandy;
			// Runs once per neighbouring ColorCandy, so several colors can be checked in one call.
			if (candy != null)
				CheckBurnPrivateWithColor(candy.Color, forced);
		}
	}
}
