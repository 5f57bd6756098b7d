/*
 * Opens the not-enough-gold popup from its prefab with an optional close callback, and only logs
 * when the prefab is missing.
 */
using UnityEngine;

public class NotEnoughGoldPopup : IngamePopup {

	public static void ShowPopup(System.Action onClose = null){
		IngamePopup popup = PrefabLibrary.GetPopup(typeof(NotEnoughGoldPopup));
		if(popup != null){
			NotEnoughGoldPopup newPopup = NGUITools.AddChild(GuiBase.GetPopupParent(), popup.gameObject).GetComponent<NotEnoughGoldPopup>();
			newPopup.onClose = onClose;
			newPopup.StartAnimation();
		}else{
			Debug.Log ("NotEnoughGoldPopup not found!");
		}
	}

}
