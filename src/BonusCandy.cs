/*
 * A normal candy that carries an item kind and an amount; killing it adds a fixed bonus score and,
 * for time or turn bonuses, gives that much time or that many moves.
 */
using UnityEngine;
using System.Collections;

public class BonusCandy : NormalCandy
{
	private ItemKind type;
	private int value;

	public BonusCandy()
	{
	}

	public void ManualStart(Cell cell, ColorKind color, CellConfig initialConfig, ItemKind type, int value)
	{
		this.value = value;
		this.type = type;
		ManualStart(cell, color, initialConfig);
	}

	public override ItemKind GetKind()
	{
		return type;
	}

	/// <summary>
	/// Ignores the scores flag, since Kill always adds the bonus score.
	/// </summary>
	protected override IEnumerator BurnPrivate(bool scores, bool lineBurn, int comboId)
	{
		Kill(comboId);
		yield break;
	}
		
	public override void Kill(int? comboId = null)
	{
		base.Kill(comboId);
		The.gameLogic.AddScoreNoMult(ScoresSetup.bonusCandyKill, gameObject, GetColor(), true);
		switch (type)
		{
			case ItemKind.BonusTime:
				The.gameLogic.AddTime(value);
				break;
			case ItemKind.BonusTurn:
				The.gameLogic.AddMoves(value);
				break;
		}
	}

	public override int GetEstimatedScore()
	{
		return 100;
	}

	public override int GetScore()
	{
		return ScoresSetup.bonusCandyKill;
	}
}
