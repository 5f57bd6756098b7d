/*
 * Opens a login popup only when Auth allows a login, and otherwise runs the login callback at
 * once. LoginButtons reports back through a callback, which closes the popup and runs the login
 * action only when Auth no longer allows a login.
 */
using UnityEngine;
using System;

public class LoginPopup : IngamePopup {
	
	public LoginButtons loginButtons;

	public static void ShowPopup(Action loginAction = null, Action onCloseAction  = null){
		if(!Auth.CanLogin()){
			Debug.LogWarning("Cant show login popup - cannot login");
			if(loginAction != null){
				// When a login is not possible, the login action still runs so the caller can go
				// on without the popup.
				loginAction();
			}
			return;
		}

		IngamePopup popup = PrefabLibrary.GetPopup(typeof(LoginPopup));
		if(popup != null){
			LoginPopup popupWindow = NGUITools.AddChild(GuiBase.GetPopupParent(), popup.gameObject).GetComponent<LoginPopup>();

			popupWindow.SetOnLogin(loginAction);
			popupWindow.onClose = onCloseAction;
			popupWindow.StartAnimation();

		}else{
			Debug.LogError("No login popup found - closing!");

			// If the prefab is missing, the close action runs so the caller is not left waiting.
			if(onCloseAction != null){
				onCloseAction();
			}
			return;
		}
	}

	void SetOnLogin(Action loginAction){
		loginButtons.callback = delegate {			
			// The popup stays open while Auth still reports that a login is possible.
			if(!Auth.CanLogin()){
				Close();

				if(loginAction != null){
					loginAction();
				}
				
			}
		};
	}
}
