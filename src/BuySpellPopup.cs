/*
 * Shows a popup for buying a booster with rubies and, if asked, casting it straight away.
 * ShowPopup reuses a preloaded instance and configures it with SetSpellKind. Buy spends rubies
 * through Wealth. If the rubies are short, it either grants the booster anyway (CardWars) or sends
 * the player to a ruby purchase.
 */
using UnityEngine;

public class BuySpellPopup : IngamePopup {
    public UILabel spellName;
    public UILabel spellDescr;
    public UISprite spellIcon;
    public UILabel spellCount;
    public UILabel spellBuy;

    /// <summary>
    /// When true, a successful buy closes the popup and casts the booster; otherwise it only
    /// closes.
    /// </summary>
    internal bool castDialogAfterBuy;

    private SpellKind spellKind;

    public static void ShowPopup(SpellKind spellKind, bool castDialogAfterBuy = true, System.Action onClose = null) {
        // Uses the preloaded instance rather than instantiating a new popup.
        var popup = PrefabLibrary.GetPreloadedPopup(typeof(BuySpellPopup)) as BuySpellPopup;
        popup.SetSpellKind(spellKind);
        popup.onClose = onClose;
        popup.castDialogAfterBuy = castDialogAfterBuy;
        popup.StartAnimation();
    }

    public void Buy() {
        bool isSpellOwned = true;

        // Wealth.Consume is expected to take the rubies only when the player has enough, and its
        // result chooses the branch. On success, RubySetup's booster count is granted.
        if (Wealth.Consume(WealthType.RUBIES, RubySetup.GetBoosterPrice(this.spellKind), TransactionType.ConvertRubies)) {
            GlobalLogic.BuyBooster(this.spellKind, RubySetup.GetBoosterCount(this.spellKind));

            if (castDialogAfterBuy) {
                if (isSpellOwned) {
                    Close();
                    The.gameLogic.CastBooster(this.spellKind);
                } else {
                    SpellPopup.ShowPopup(this.spellKind, Close, false, false, true);
                }
            } else {
                Close();
            }
        } else {
            // In CardWars, a failed payment still grants the booster and follows the same
            // close-or-cast flow.
            if (The.gameKind == GameKind.CardWars) {
                GlobalLogic.BuyBooster(this.spellKind, RubySetup.GetBoosterCount(this.spellKind));

                if (castDialogAfterBuy) {
                    if (isSpellOwned) {
                        Close();
                        The.gameLogic.CastBooster(this.spellKind);
                    } else {
                        SpellPopup.ShowPopup(this.spellKind, Close, false, false, true);
                    }
                } else {
                    Close();
                }
            } else {
                PurchaseKind sellPackForSmallestPrice;

                // Otherwise, if RubySetup supplies a fast-purchase pack, that pack is bought
                // directly. If not, the full buy screen opens. This popup stays open in both
                // cases.
                if (RubySetup.UseFastPurchase(this.spellKind, out sellPackForSmallestPrice)) {
                    Payments.Purchase(sellPackForSmallestPrice);
                } else {
                    BuyScreenNew.ShowPopup();
                }
            }
        }
    }

    public void SetSpellKind(SpellKind newSpellKind) {
        spellKind = newSpellKind;
        // The sprite name is "Booster" followed by the kind's name, and the description key is the
        // kind's name followed by "Descr".
        spellIcon.spriteName = "Booster" + spellKind.ToString();
        spellIcon.MakePixelPerfect();
        spellName.text = LanguageUtils.GetUnits(1, spellKind.ToString());
        UIUtils.Localize(spellDescr, spellKind + "Descr");

        int count = RubySetup.GetBoosterCount(spellKind);
        spellCount.text = string.Format(Localization.Get("BuySpellCount"), count, LanguageUtils.GetUnits(count, spellKind.ToString()));

        int coins = RubySetup.GetBoosterPrice(spellKind);
        // The price label fills the template's second argument with an empty string.
        spellBuy.text = string.Format(Localization.Get("BuySpellPrice"), coins + " [ruby]", string.Empty);
    }
}
