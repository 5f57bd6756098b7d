/*
 * Gives a candy a stored color that drives all its matching: burn checks, line length and affected
 * candies each pass that color to the base line-scanning helpers. The color-taking start assigns
 * the color before running the cell start.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class ColorCandy : BaseColorCandy
{

	internal ColorKind Color;

	protected void ManualStart(Cell cell, ColorKind color)
	{
		this.Color = color;
		this.ManualStart(cell);
	}

	public override void CheckBurnPrivate(bool forced)
	{
		this.CheckBurnPrivateWithColor(this.Color, forced);
	}

	protected override bool ActivateOnSwapPrivate(CandyObject b)
	{
		return false;
	}

	public override ColorKind GetColor()
	{
		return this.Color;
	}

	public override bool CanBurn()
	{
		return this.CanBurnWithColor(this.Color, false);
	}

	protected override bool CanBurnLine()
	{
		return this.GetBurnLineLength() >= 3;
	}

	protected override int GetBurnLineLength()
	{
		// Counts this candy plus its matching neighbours; two neighbours gives 3, the minimum for
		// a burn.
		int matchingNeighbours = this.GetMaxLine(this.Color, true);
		return 1 + matchingNeighbours;
	}

	protected override List<CandyObject> GetBurnAffectedCandies()
	{
		List<CandyObject> maxLineCandies = this.GetMaxLineCandies(this.Color, true);
		// Adds this candy itself, matching the +1 in the length.
		maxLineCandies.Add(this);
		return maxLineCandies;
	}

	public override bool FitColor(ColorKind checkColor)
	{
		// Killed or pending-kill candies never count as matching.
		return !this.killed && !this.needToKill && this.Color == checkColor;
	}

	protected void BringToFrontRenderer()
	{
		SpriteRenderer spriteRenderer = UICamera.FindInParents<SpriteRenderer>(base.gameObject);
		// Without a parent renderer, sorting stays unchanged.
		if (spriteRenderer != null)
		{
			spriteRenderer.sortingLayerName = "Effects";
			spriteRenderer.sortingOrder = 10;
		}
	}
}
