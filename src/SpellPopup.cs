/// <summary>
/// Shows one spell booster: icon, localized name and description, and how many the player owns,
/// with a Use button when any are owned and a Buy button with pack size and ruby price otherwise.
/// ShowPopup builds the popup, or opens the buy popup instead when asked to and none are owned;
/// SetSpellKind fills the widgets. Buy charges rubies and grants a pack, then casts at once,
/// reopens this popup to show the new count, or just closes, depending on the instantCast and
/// castDialogAfterBuy flags.
/// </summary>
public class SpellPopup : IngamePopup {
    public UILabel spellName;
	public UILabel spellDescr;
    public UISprite spellIcon;
    public UILabel spellCount;
	public UILabel spellCountSmall;

    public UIButton spellUseButton;
    public UIButton spellBuyButton;
    public UILabel spellBuyLabel;

    SpellKind spellKind;
    bool instantCast = false;

    bool castDialogAfterBuy = true;

    #region static
    public static void ShowPopup(SpellKind spellKind, System.Action onClose=null, bool showBuyPopup = false, bool instantCast = false, bool castDialogAfterBuy = true) {
        if (showBuyPopup && GlobalLogic.GetBoosterCount(spellKind) <= 0) {
            BuySpellPopup.ShowPopup(spellKind, true, onClose);
        } else {
            var prefab = PrefabLibrary.GetPopup(typeof(SpellPopup));
            var popup = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<SpellPopup>();
            popup.SetSpellKind(spellKind);
            popup.instantCast = instantCast;
            popup.castDialogAfterBuy = castDialogAfterBuy;
            popup.onClose = onClose;
            popup.StartAnimation();
        }
    }
    #endregion

    public void CastBooster()
    {
        // Closes before casting, so the cast runs with the popup already dismissed.
        Close();
        The.gameLogic.CastBooster(spellKind);
    }

	public void Buy(){
        if (Wealth.Consume(WealthType.RUBIES, (int)RubySetup.GetBoosterPrice(spellKind), TransactionType.ConvertRubies)) {
            GlobalLogic.BuyBooster(spellKind, RubySetup.GetBoosterCount(spellKind));
            if (castDialogAfterBuy) {
                if (instantCast) {
                    Close();
                    The.gameLogic.CastBooster(spellKind);
                } else {
                    // A new SpellPopup shows the updated count with the Use button, and this
                    // popup's Close becomes its onClose.
                    ShowPopup(spellKind, Close, false, false, true);
                }

            } else {
                Close();
            }
        } else if ( The.gameKind == GameKind.Campaign){
            GlobalLogic.BuyBooster(spellKind, RubySetup.GetBoosterCount(spellKind));
            if (castDialogAfterBuy) {
                if (instantCast) {
                    Close();
                    The.gameLogic.CastBooster(spellKind);
                } else {
                    ShowPopup(spellKind, Close, false, false, true);
                }

            } else {
                Close();
            }
        } else {
            PurchaseKind purchase;
            // Otherwise the player is sent to a direct purchase when one is configured for this
            // spell, or to the buy screen.
            if ( RubySetup.UseFastPurchase(spellKind, out purchase)){
                Payments.Purchase(purchase);
            } else {
                BuyScreenNew.ShowPopup();
            }
        }
	}

	public void SetSpellKind(SpellKind newSpellKind) {
		spellKind = newSpellKind;
        spellIcon.spriteName = "Booster"+spellKind;
        spellIcon.MakePixelPerfect();

        spellName.text = LanguageUtils.GetUnits(1, spellKind.ToString());
		UIUtils.Localize(spellDescr, spellKind+"Descr");

		var count = GlobalLogic.GetBoosterCount(spellKind);

		spellCountSmall.text = count.ToString();

        spellCount.text = string.Format(Localization.Get("YouHaveSpellCount"), count, LanguageUtils.GetUnits(count, spellKind.ToString()));

        // The buttons are toggled only when both are assigned.
        if (spellUseButton != null && spellBuyButton != null)
        {

            if (count > 0)
            {
                NGUITools.SetActive(spellUseButton.gameObject, true);
                NGUITools.SetActive(spellBuyButton.gameObject, false);
            }else
            {
                NGUITools.SetActive(spellUseButton.gameObject, false);
                NGUITools.SetActive(spellBuyButton.gameObject, true);

                int countNew = RubySetup.GetBoosterCount(spellKind);
                int price = RubySetup.GetBoosterPrice(spellKind);


                spellBuyLabel.text = string.Format(Localization.Get("BuySpellCountPrice"), countNew, price+" [ruby]");

            }
        }
    }
}
