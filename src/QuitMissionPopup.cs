/*
 * Confirms quitting the current mission. It shows the level's short goal text, and EndGame closes
 * the popup before reporting a manual loss to the game logic.
 */
using UnityEngine;

public class QuitMissionPopup : IngamePopup {

	public UILabel text;

	public static void ShowPopup(System.Action onClose = null){
		IngamePopup popup = PrefabLibrary.GetPopup(typeof(QuitMissionPopup));

		QuitMissionPopup ipopup = NGUITools.AddChild( GuiBase.GetPopupParent(), popup.gameObject ).GetComponent<QuitMissionPopup>();

		ipopup.onClose = onClose;
		ipopup.SetText();
		ipopup.StartAnimation();
	}

	public void EndGame(){
		// The popup is closed before the loss is reported.
		Close();
		The.gameLogic.Lose(LostCondition.ManualLost);
	}

	public void SetText(){
		text.text = The.level.GetShortTargetText();
	}

}
