/*
 * Offers the premium account and no-ads purchases, plus a free option that may show a full-screen
 * ad. ShowPopup creates the popup, and SetText fills in the store prices and wires the three
 * buttons.
 */
using UnityEngine;

public class PremiumPopup : IngamePopup {

	public UIButton PremiumButton;
	public UIButton NoAdsButton;
	public UIButton FreeButton;
	public UILabel PremiumPrice;
	public UILabel NoAdsPrice;

	internal void SetText() {
		// The prices come from Payments at open time, so they show whatever the store reports
		// then.
		PremiumPrice.text = Payments.GetItemPrice(PurchaseKind.premium_account);
		NoAdsPrice.text = Payments.GetItemPrice(PurchaseKind.no_ads);

		UIEventListener.Get(PremiumButton.gameObject).onClick = delegate (GameObject a) {
			Payments.Purchase(PurchaseKind.premium_account);
			Close();
		};
		UIEventListener.Get(NoAdsButton.gameObject).onClick = delegate (GameObject a) {
			Payments.Purchase(PurchaseKind.no_ads);
			Close();
		};
		UIEventListener.Get(FreeButton.gameObject).onClick = delegate (GameObject a) {
			// The popup closes before the ad is requested, so the ad is not shown over it.
			Close();
			ShowAd();
		};

		// The ad is preloaded when the popup opens, so it can be ready if the free option is
		// chosen.
		if(ZenmerexHelper.ShowAdsNow()){
			ZenmerexHelper.PreloadFullScreenAd();
		}
	}

	
	private void ShowAd() {
		if (ZenmerexHelper.ShowAdsNow())
		{
			Debug.Log("FullScreenAd");
			ZenmerexHelper.ShowFullscreenAd(5);
		}
	}

	public static bool PopupExists(){

		// When VIP is disabled this reports false even if the prefab exists.
		if(!GlobalSetup.IsVipEnabled()){
			return false;
		}

		IngamePopup popup = PrefabLibrary.GetPopup(typeof(PremiumPopup));

		if (popup != null)
		{
			return true;
		}
		else
		{
			return false;
		}

	}

	public static void ShowPopup(System.Action onClose = null){
		IngamePopup popup = PrefabLibrary.GetPopup(typeof(PremiumPopup));
		
		PremiumPopup ipopup = NGUITools.AddChild( GuiBase.GetPopupParent(), popup.gameObject ).GetComponent<PremiumPopup>();

		// onClose is set before SetText so the button handlers' Close calls already see it.
		ipopup.onClose = onClose;
		ipopup.SetText();
		
		ipopup.StartAnimation();
	}
}
