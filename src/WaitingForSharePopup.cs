/*
 * Keeps a single shared waiting-for-share popup in a static field, creating it only when the field
 * is null. Each show closes any open blocked-popup notice, replaces the close callback and
 * restarts the animation. CloseShareInfoPopup closes both popups when they exist.
 */
using UnityEngine;

public class WaitingForSharePopup : IngamePopup {

	public static WaitingForSharePopup waitingForSharePopup;

	public static void ShowPopup(System.Action closeAction = null){
		// The instance is reused while the static field holds it, so repeated calls do not stack
		// copies.
		if(waitingForSharePopup == null){
			IngamePopup popup = PrefabLibrary.GetPopup(typeof(WaitingForSharePopup));		
			waitingForSharePopup = NGUITools.AddChild(GuiBase.GetPopupParent(), popup.gameObject).GetComponent<WaitingForSharePopup>();	
		}

		Debug.Log("OpenShareInfoPopup popup");


		// An open blocked-popup notice is closed first, so only one of the two is visible.
		if(PopupBlockedPopup.popupBlockedPopup != null){
			PopupBlockedPopup.popupBlockedPopup.Close();
		}

		// Each call replaces the previous close callback rather than adding to it.
		waitingForSharePopup.onClose = closeAction;
		waitingForSharePopup.StartAnimation();
	}

	public static void CloseShareInfoPopup(){
		if(waitingForSharePopup != null){
			waitingForSharePopup.Close();
		}

		if(PopupBlockedPopup.popupBlockedPopup != null){
			PopupBlockedPopup.popupBlockedPopup.Close();
		}
	}

}
