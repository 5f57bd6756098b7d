/*
 * Opens the friend-picking popup from its prefab and attaches the close callback before the
 * animation starts.
 */
using UnityEngine;

public class PickAFriendPopup : IngamePopup {

	public static void ShowPopup(System.Action close=null){
		IngamePopup popup = PrefabLibrary.GetPopup(typeof(PickAFriendPopup));
		PickAFriendPopup popupWindow = NGUITools.AddChild( GuiBase.GetPopupParent(), popup.gameObject ).GetComponent<PickAFriendPopup>();
		popupWindow.onClose = close;
		popupWindow.StartAnimation();
	}


}
