/*
 * Asks the player to rate the game with yes, no and later choices. The parameterless ShowPopup
 * supplies localized texts and actions that store a "rated" flag in PlayerPrefs. The full overload
 * passes the texts and callbacks to Init, and ManualStart wires the yes and no buttons.
 */
using UnityEngine;

public class RateGamePopup : IngamePopup {

	public UILabel Header;

	public UIButton YesButton;
	public UILabel YesLabel;
	internal System.Action YesAction;

	public UIButton NoButton;
	public UILabel NoLabel;
	internal System.Action NoAction;

	public UILabel CloseLabel;
	internal System.Action CloseAction;

	public static bool PopupExists(){
		
		IngamePopup popup = PrefabLibrary.GetPopup(typeof(RateGamePopup));
		
		if(popup != null){
			return true;
		} else {
			return false;
		}
		
	}

	/// <summary>
	/// Yes and No both store "rated" = 1, while the later choice only closes and does not set the
	/// flag.
	/// </summary>
	public static void ShowPopup(System.Action onClose = null){
		ShowPopup(
			Localization.Get("RateGameSuggestion"), Localization.Get("RateYes"), Localization.Get("RateNo"), Localization.Get("RateLater"),
			delegate {

				Debug.Log("Rated!"+The.config.bundleID);

				PlayerPrefs.SetInt("rated", 1);

			}, delegate {

				Debug.Log("Don't want to rate!");				
				PlayerPrefs.SetInt("rated", 1);
				
			}, onClose);
	}

	/// <summary>
	/// The onClose passed here becomes closeAction in Init and so also becomes the popup's onClose.
	/// </summary>
	public static void ShowPopup(string headerText, 
	                             string yesText,
	                             string noText,
	                             string rejectText,
	                             System.Action confirmAction, 
	                             System.Action noAction,
	                             System.Action onClose = null){

		Debug.Log("Calling rate popup with text:"+headerText);
		IngamePopup popup = PrefabLibrary.GetPopup(typeof(RateGamePopup));

		if(popup != null){
			RateGamePopup rateGamePopup = NGUITools.AddChild( GuiBase.GetPopupParent(), popup.gameObject ).GetComponent<RateGamePopup>();
			rateGamePopup.Init(headerText, yesText, noText, rejectText, confirmAction, noAction, onClose);
			rateGamePopup.StartAnimation();
		}else{
			Debug.LogError("Rate popup not found!");
		}
	}

	public void Init(string headerText, string yesText, string noText, string closeText, System.Action yesAction, System.Action noAction, System.Action closeAction){
		Header.text = headerText;
		YesLabel.text = yesText;
		YesAction = yesAction;

		NoAction = noAction;
		NoLabel.text = noText;

		CloseAction = closeAction;
		CloseLabel.text = closeText;

		// onClose is the callback that runs on a plain close, so the later choice runs
		// closeAction.
		onClose = closeAction;

	}

	protected override void ManualStart(){
		UIEventListener.Get(NoButton.gameObject).onClick = delegate(GameObject go) {
			if(NoAction != null){
				NoAction();
			}
			// onClose is cleared before Close so choosing No does not also run the later-choice
			// callback.
			onClose = null;
			Close();
		};
		
		UIEventListener.Get(YesButton.gameObject).onClick = delegate(GameObject go) {
			if(YesAction != null){
				YesAction();
			}
			// As with No, clearing onClose means a Yes choice runs only YesAction.
			onClose = null;
			Close();
		};
		
	}
}
