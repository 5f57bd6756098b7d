/*
 * A pause popup that shows the level's short mission text and offers leaving to the menu or
 * restarting. Both exits report a manual loss to the game logic before closing; restart also
 * passes ScenesLogic.Replay with the loss.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class LevelPausePopup : IngamePopup
{
    public UILabel missionLabel;

    public static void ShowPopup(LevelConfig level, Action onClose = null)
    {
        var popup = PrefabLibrary.GetPopup(typeof(LevelPausePopup));
        if (popup == null)
        {
            Debug.LogError("Level pause popup not found!");
            return;
        }

        var popupWindow = NGUITools.AddChild(GuiBase.GetPopupParent(), popup.gameObject).GetComponent<LevelPausePopup>();
        popupWindow.onClose = onClose;
        popupWindow.SetLevel(level);
        popupWindow.StartAnimation();
    }

    private void SetLevel(LevelConfig level)
    {
        missionLabel.text = level.GetShortTargetText();
    }

    public void ToMenu()
    {
        The.gameLogic.Lose(LostCondition.ManualLost);
        Close();
    }

    public void RestartLevel()
    {
        The.gameLogic.Lose(LostCondition.ManualLost, ScenesLogic.Replay);
        Close();
    }
}
