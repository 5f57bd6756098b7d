/*
 * Jelly cell content that clears itself when the candy on it is killed, scores an estimated 200
 * for itself and 0 for neighbours, and ignores neighbour kills.
 */
using UnityEngine;

public class Jelly : AbstractJelly
{
	//-------------------------------------------------------------------------
	// CellContent events
	//-------------------------------------------------------------------------
    public override void OnCandyKilled()
    {
        ClearContent();
    }

    public override void ClearContent()
    {
        Kill();
        // After killing itself, the jelly asks the game logic to run its jelly check.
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

    public override void OnNeighbourKilled(int comboId)
    {
        
    }
}
