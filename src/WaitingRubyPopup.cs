/*
 * Waits for rubies to arrive after a purchase. The ruby balance is recorded when the popup is
 * created, and UpdateResources compares the current balance with it. A gain shows a notice and
 * closes the popup. A static field keeps a single instance, and the back button closes it and
 * opens BuyScreenNew.
 */
using UnityEngine;

public class WaitingRubyPopup : IngamePopup {

	public UIButton BackToShop;

	/// <summary>
	/// This is the ruby balance recorded at creation, and the gain in UpdateResources is measured
	/// against it.
	/// </summary>
	int rubyCount;
	
	private static WaitingRubyPopup waitingRubyPopup;

	public void SetRubies(int rubies) {
		rubyCount = rubies;
	}

	/// <summary>
	/// Every awake logs an error and binds the back button.
	/// </summary>
	protected override void ManualAwake() {

		Debug.LogError("WaitingRubyPopup is used without editing? Ask Morrow!");
		UIEventListener.Get(BackToShop.gameObject).onClick = delegate (GameObject a) {
			Close();
			BuyScreenNew.ShowPopup();
		};
	}
	public void UpdateResources () {
		int newRubies = Wealth.Get(WealthType.RUBIES);
		// Only an increase counts. With 10 recorded and 25 now, the diff is 15, so the notice
		// shows 15 rubies and the popup closes.
		int diff = newRubies - rubyCount;

		if(diff > 0){
			SmallItemPopup.ShowPopup("ruby-icon", string.Format(Localization.Get("GotRubies"), diff), null);
			Close();
		}
	}

	public static void ShowPopup(System.Action onClose = null){
		// While an instance is held, later calls change nothing, including onClose and the
		// recorded balance.
		if(waitingRubyPopup == null)
		{
			Debug.Log ("ShowWaitingRubyPopup - instantiating");
			IngamePopup popup = PrefabLibrary.GetPopup(typeof(WaitingRubyPopup));
			waitingRubyPopup = NGUITools.AddChild( GuiBase.GetPopupParent(), popup.gameObject ).GetComponent<WaitingRubyPopup>();	
			waitingRubyPopup.SetRubies(Wealth.Get(WealthType.RUBIES) );
			waitingRubyPopup.onClose = onClose;
			waitingRubyPopup.StartAnimation();
		}else{
			Debug.Log ("ShowWaitingRubyPopup - already exists");
		}
	}

}
