/*
 * Shows the remaining move count, clamped at zero, on whichever label types are assigned. Clicking
 * opens the add-moves spell popup.
 */
using UnityEngine;
using System;

public class MovesPanel : MonoBehaviour {
	
	public UILabel leftMoves;
	public TextMesh leftMovesTextMesh;
		
	public void Sync()
	{
        // Example: a limit of 20 with 23 moves made gives −3, which is shown as 0.
        string movesLeft = Math.Max(0, (int)The.gameLogic.MoveLimit - (int)The.gameLogic.moves).ToString();
        if(leftMoves != null)
        {
            leftMoves.text = movesLeft;
        }
        if(leftMovesTextMesh != null)
        {
            leftMovesTextMesh.text = movesLeft;
        }
	}
	
    void OnClick()
    {       
        SpellPopup.ShowPopup(SpellKind.AddMoves, null, true, false, true);
    }                   
}
