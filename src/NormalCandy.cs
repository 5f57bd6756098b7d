/*
 * A plain colored candy. It keeps the CellConfig it was placed with so it can decide later whether
 * shuffling may replace it.
 */
using UnityEngine;

public class NormalCandy : ColorCandy
{
	private CellConfig initialConfig;

	public NormalCandy()
	{
	}

	public void ManualStart(Cell cell, ColorKind color, CellConfig initialConfig)
	{
		this.initialConfig = initialConfig;
		ManualStart(cell, color);
	}

	protected override bool ActivateOnSwapPrivate(CandyObject b)
	{
		return false;
	}

	public override ItemKind GetKind()
	{
		return ItemKind.Normal;
	}

	public override bool CanExplode()
	{
		return false;
	}

	public override bool ReplaceOnShuffle()
	{
		// Replaced when it has no config or the config asks for a random start color; a fixed
		// start color keeps it on shuffle.
		return initialConfig == null || initialConfig.startColor == ColorKind.Random;
	}

	public override int GetEstimatedScore()
	{
		return 10;
	}

	public override int GetScore()
	{
		return ScoresSetup.normalCandyKill;
	}
}
