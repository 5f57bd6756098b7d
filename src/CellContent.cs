/*
 * Defines the layers a cell can carry along with or instead of its candy. CellContent holds the
 * link to its Cell and a combo id to ignore. AbstractJelly keeps the game-wide jelly count in step
 * with ManualStart and Kill. Multi-layer jellies clear by replacing themselves with the next
 * weaker kind (Jelly4 to Jelly3 to Jelly2 to whatever AddJelly creates). Chocolate lives in
 * Cell.chocolate and spreads through the static SpawnChocolate whenever CheckChocolate finds that
 * no chocolate was killed since its last call.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class AbstractJelly : CellContent
{
	public override void ManualStart(Cell cell)
	{
		base.ManualStart(cell);
		The.gameLogic.TotalNoOfJellies++;
	}

	public override void Kill()
	{
        SoundUtils.PlaySound(SoundFxManager.instance.JellyDestoryed);
        The.gameLogic.AddScoreNoMult(ScoresSetup.jellyKill, gameObject, ColorKind.Random);
        The.gameLogic.TotalNoOfJellies--;
        Instantiate(GamePrefabs.instance.jellyParticles, transform.position, Quaternion.identity);
        base.Kill();
	}
}

public class Jelly2 : AbstractJelly
{
	/// <summary>
	/// Jelly2 is cleared by the candy on it being killed and ignores kills next to it.
	/// </summary>
	public override void OnCandyKilled()
	{
		ClearContent();
	}

	public override void OnNeighbourKilled(int comboId)
	{
	}

	public override void ClearContent()
	{
		// Kill runs first because it sets cell.content to null. AddJelly then stores the new
		// layer; in the reverse order, the new layer would be unlinked.
		Kill();
		cell.AddJelly();
        The.gameLogic.CheckJelly();
	}

	public override int GetEstimatedScore()
	{
		return 200;
	}

	public override int GetNeighbourEstimatedScore()
	{
		return 0;
	}

	public override bool CanMove()
	{
		return true;
	}
}

public class Jelly3 : AbstractJelly
{
	public override void OnCandyKilled()
	{
		Debug.LogError("Candy inside Jelly3");
	}

	public override bool CanMove()
	{
		return false;
	}

	public override void OnNeighbourKilled(int comboId)
	{
		// Skips the combo that Cell.ClearContent recorded when it broke a cage above this layer.
		if (comboId == ignoreCombo)
		{
			return;
		}
		ClearContent();
	}

	public override void ClearContent()
	{
		Kill();
		cell.AddJelly2();
	}

	public override int GetEstimatedScore()
	{
		return 0;
	}

	public override int GetNeighbourEstimatedScore()
	{
		return 200;
	}
}

public class Jelly4 : AbstractJelly
{
	public override void OnCandyKilled()
	{
		Debug.LogError("Candy inside Jelly4");
	}

	public override bool CanMove()
	{
		return false;
	}

	public override void OnNeighbourKilled(int comboId)
	{
		if (comboId == ignoreCombo)
		{
			return;
		}
		ClearContent();
	}

	public override void ClearContent()
	{
		// The count drops in Kill and rises again in Jelly3's ManualStart, so TotalNoOfJellies
		// stays the same while layers remain.
		Kill();
		cell.AddJelly3();
	}

	public override int GetEstimatedScore()
	{
		return 0;
	}

	public override int GetNeighbourEstimatedScore()
	{
		return 200;
	}
}
public class Creme : AbstractJelly
{

    public override void OnCandyKilled()
    {
        Debug.LogError("Candy inside Creme");
    }

    public override bool CanMove()
    {
        return false;
    }

    public override void OnNeighbourKilled(int comboId)
    {
		if (comboId == ignoreCombo)
		{
			return;
		}
		ClearContent();
	}

    public override void ClearContent()
    {
        Kill();
    }

    public override int GetEstimatedScore()
    {
        return 0;
    }

    public override int GetNeighbourEstimatedScore()
    {
        return 200;
    }
}

public class Chocolate : CellContent
{
	/// <summary>
	/// Static flag shared by every chocolate. Kill sets it and CheckChocolate clears it.
	/// </summary>
	private static bool anyChocolateKilled;

	public override void ManualStart(Cell cell)
	{
		base.ManualStart(cell);
		The.gameLogic.TotalNoOfChocolate++;
		SoundUtils.PlaySound(SoundFxManager.instance.ChocolateSpawn, 1);
	}

	public override void OnCandyKilled()
	{
		Debug.LogError("Candy inside Chocolate");
	}

	public override bool CanMove()
	{
		return false;
	}

	public override void OnNeighbourKilled(int comboId)
	{
		if (comboId == ignoreCombo)
		{
			return;
		}
		ClearContent();
	}

	public override void ClearContent()
	{
		Kill();
	}

	/// <summary>
	/// Replaces Kill without calling base, because chocolate is linked through cell.chocolate
	/// rather than cell.content.
	/// </summary>
	public override void Kill()
	{
		anyChocolateKilled = true;
        The.gameLogic.AddScoreNoMult(ScoresSetup.chocolateKill, gameObject, ColorKind.Random);
		The.gameLogic.TotalNoOfChocolate--;
		cell.chocolate = null;
		SoundUtils.PlaySound(SoundFxManager.instance.ChocolateDestoryed);
		Instantiate(GamePrefabs.instance.chocolateParticles, transform.position, Quaternion.identity);
		Destroy(gameObject);
	}

	public static void SpawnChocolate()
	{
		Object[] chocolates = FindObjectsOfType(typeof(Chocolate));
		// A HashSet counts a candy next to two chocolates only once. The first pass accepts only
		// NormalCandy, and the second pass below takes any edible candy when none were found.
		HashSet<CandyObject> candidates = new HashSet<CandyObject>();
		foreach (Chocolate c in chocolates)
		{
			if (!c.CanSpread())
			{
				continue;
			}

			foreach (GameLogic.XY n in GameLogic.Neighbours)
			{
				CandyObject candy = c.cell.GetNeighbour(n.x, n.y);
				if (CanEat(candy) && candy is NormalCandy)
				{
					candidates.Add(candy);
				}
			}
		}
		if (candidates.Count == 0)
		{
			foreach (Chocolate c in chocolates)
			{
				if (!c.CanSpread())
				{
					continue;
				}

				foreach (GameLogic.XY n in GameLogic.Neighbours)
				{
					CandyObject candy = c.cell.GetNeighbour(n.x, n.y);
					if (CanEat(candy))
					{
						candidates.Add(candy);
					}
				}
			}
		}

		if (candidates.Count > 0)
		{
			// Integer Random.Range excludes its upper bound, so with 3 candidates the choice is 0,
			// 1 or 2.
			int choice = Random.Range(0, candidates.Count);
			CandyObject destroyCandy = new List<CandyObject>(candidates)[choice];
			// The cell is read before the kill so the new chocolate can be added there afterwards.
			Cell chocolateCell = destroyCandy.Cell;
			destroyCandy.KillSilent(true, false);
			chocolateCell.AddChocolate();
		}
	}

	private bool CanSpread()
	{
		return !cell.cage;
	}

	private static bool CanEat(CandyObject candy)
	{
		return candy != null && candy.CanMove() && !(candy is HarvestCandy);
	}

	public static void CheckChocolate()
	{
		// Spreads only when no chocolate was killed since the previous call and the level is not a
		// chocolate-timer level. The flag is reset on every call either way.
		if (!anyChocolateKilled && !The.level.IsChocolateTimer)
		{
			SpawnChocolate();
		}
		anyChocolateKilled = false;
	}

	public override int GetEstimatedScore()
	{
		return 0;
	}

	public override int GetNeighbourEstimatedScore()
	{
		// Lower rows are worth less. For example, row 5 gives 1000 - 50 = 950.
		return 1000 - cell.row * 10;
	}
}

public abstract class CellContent : MonoBehaviour
{
	//--------------------------------------------------------------------------
	// the cell containing this content
	//--------------------------------------------------------------------------

    internal Cell cell;
	
	// to avoid counting the above candy in a big combo
	protected int ignoreCombo;
	
	//--------------------------------------------------------------------------
	// name unicity
	//--------------------------------------------------------------------------
	
	static int nameIndex = 0;
	
	//-------------------------------------------------------------------------
	// event
	//-------------------------------------------------------------------------
	
	public abstract void OnCandyKilled();
	public abstract bool CanMove();
	public abstract void OnNeighbourKilled(int comboId);
	
	//-------------------------------------------------------------------------
	// score estimation
	//-------------------------------------------------------------------------
	
	public abstract void ClearContent();
	public abstract int GetEstimatedScore();
	public abstract int GetNeighbourEstimatedScore();
	

	public virtual void ManualStart(Cell cell)
	{	
		// The static counter makes every name unique, for example "Jelly3 (2x5)7".
		name = string.Format("{0} ({1}x{2}){3}", GetType().Name, cell.column, cell.row, nameIndex++);
		
		this.cell = cell;
		
		// enable touch
		gameObject.AddComponent<CellContentTouch>();
	}
	
	public virtual void Kill()
	{	
		// Unlinks this layer from its cell before destroying the object.
		cell.content = null;
		Destroy(gameObject);
	}
	
	public void IgnoreCombo(int comboId)
	{
		// Remembers one combo id only. A later call replaces the previous one.
		ignoreCombo = comboId;
	}
}
