/*
 * Shows remaining moves the same way as the moves panel. On click it asks for the add-moves popup
 * and then the add-time spell popup, in that order.
 */
using UnityEngine;
using System;

public class TimeMovesPanel : MonoBehaviour {
    
    public UILabel leftMoves;
    public TextMesh leftMovesTextMesh;
        
    public void Sync()
    {
        // Both values are cast to int before subtracting, so an overshoot goes negative and then
        // clamps to 0.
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
        SpellPopup.ShowPopup(SpellKind.AddTime, null, true, false, true);
    }                   
}
