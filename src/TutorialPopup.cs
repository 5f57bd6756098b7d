/*
 * Shows a sequence of tutorial pages in a scroll toggle list and closes once the list reports that
 * it has finished. ShowPopup sets onClose and loads the pages before the animation starts.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialPopup : IngamePopup {

	public ScrollToggleList toggleList;
	public List<GameObject> tutorials;

	/// <summary>
	/// This returns true only when the tutorial prefab is registered.
	/// </summary>
	public static bool PopupExists(){

		IngamePopup popup = PrefabLibrary.GetPopup(typeof(TutorialPopup));

		if(popup != null){
			return true;
		} else {
			return false;
		}

	}

	public static void ShowPopup(System.Action onClose = null){

		IngamePopup popup = PrefabLibrary.GetPopup(typeof(TutorialPopup));
		TutorialPopup tpopup = NGUITools.AddChild( GuiBase.GetPopupParent(), popup.gameObject ).GetComponent<TutorialPopup>();
		tpopup.onClose = onClose; 

		tpopup.InitTutorials();

		tpopup.StartAnimation();
	}

	void InitTutorials(){

		// Every page in the tutorials list is handed to the toggle list before any are shown.
		toggleList.Add(tutorials);

		// When the last page is reached, the popup closes, which runs onClose.
		toggleList.onFinished = delegate {

			Close();
		};
	}
}
