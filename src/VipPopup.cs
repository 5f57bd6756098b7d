/*
 * Offers the VIP account: ShowPopup prefers PremiumPopup when premium-and-ads popups are enabled,
 * the account is not no-ads and that popup exists, then this popup when VIP is enabled and its
 * prefab is found, and otherwise a small life-icon notice. The button buys premium_account and
 * closes.
 */
using UnityEngine;

public class VipPopup : IngamePopup {
    public UIButton VipButton;
	public UILabel vipButtonLabel;
	public UILabel vipTextLabel;

    #region static
    #endregion

    internal void SetText(){
		// The price comes from Payments; the description switches to its ads variant when
		// ShowAdsNow is true.
		vipButtonLabel.text = string.Format(Localization.Get("BuyVipForRuby"), Payments.GetItemPrice(PurchaseKind.premium_account));
		if (vipTextLabel != null) {
			if (!ZenmerexHelper.ShowAdsNow()){
				vipTextLabel.text = Localization.Get("BuyVipDescr");
			} else {
				vipTextLabel.text = Localization.Get("BuyVipDescrAds");
			}

		} else {
			Debug.LogWarning("No vipLabelText label found!");
		}
    }

    #region overrides
    protected override void ManualStart() {
        UIEventListener.Get(VipButton.gameObject).onClick = (a) => {
            Payments.Purchase(PurchaseKind.premium_account);
			Close();
        };
        
    }
    #endregion

    public static bool PopupExists()
    {
        if (!GlobalSetup.IsVipEnabled()){
            return false;
        }

		// This is the same lookup ShowPopup repeats, so ShowPopup creates the popup only when this
		// found a prefab.
		var prefab = PrefabLibrary.GetPopup(typeof(VipPopup), true);
        if (prefab != null){
            return true;
        } else {
			return false;
        }
    }

    public static void ShowPopup(System.Action onClose=null)
    {
        if (GlobalSetup.ShowPremiumAndAdsPopup () && !Wealth.IsNoAdsAccount() && PremiumPopup.PopupExists()){
            PremiumPopup.ShowPopup(onClose);

        } else if (PopupExists()) {
			var prefab = PrefabLibrary.GetPopup(typeof(VipPopup), true);
            var popup = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<VipPopup>();
            popup.onClose = onClose;
			popup.SetText();
            popup.StartAnimation();

        } else {
			SmallItemPopup.ShowPopup("life-icon", Localization.Get("ReceivedGiftsMaxDescr"));
        }

    }
}
