/*
 * Shows a popup announcing a ruby bonus with its amount.
 */
using UnityEngine;

public class BonusPopupRuby : IngamePopup {
    public UILabel PopupName;

    /// <summary>
    /// If the prefab is missing, it only logs a warning, and onClose never runs.
    /// </summary>
    public static void ShowPopup(BonusResponse bonusResponse, System.Action onClose = null) {
        var prefab = PrefabLibrary.GetPopup(typeof(BonusPopupRuby));
        if (prefab == null) {
            Debug.LogWarning("Popup not found: BonusPopupRuby");

            return;
        }
        var popup = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<BonusPopupRuby>();
        popup.SetBonus(bonusResponse);
        popup.onClose = onClose;
        popup.StartAnimation();
    }

    public void SetBonus(BonusResponse bonusResponse) {
        // The " [ruby]" tag is appended to the amount before formatting.
        PopupName.text = string.Format(Localization.Get("GiftGotRuby"), bonusResponse.amount + " [ruby]");
    }
}
