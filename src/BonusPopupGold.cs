/*
 * Shows a popup announcing a gold bonus with its amount.
 */
using UnityEngine;

public class BonusPopupGold : IngamePopup {
    public UILabel PopupName;

    /// <summary>
    /// If the prefab is missing, it only logs a warning, and the close callback never runs.
    /// </summary>
    public static void ShowPopup(BonusResponse bonusResponse, System.Action close = null) {
        var prefab = PrefabLibrary.GetPopup(typeof(BonusPopupGold));
        if (prefab == null) {
            Debug.LogWarning("Popup not found: BonusPopupGold");

            return;
        }
        var popup = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<BonusPopupGold>();
        popup.SetBonus(bonusResponse);
        popup.onClose = close;
        popup.StartAnimation();
    }

    public void SetBonus(BonusResponse bonusResponse) {
        // The " [gold]" tag is appended to the amount before it is inserted into the template.
        PopupName.text = string.Format(Localization.Get("GiftGotGold"), bonusResponse.amount + " [gold]");
    }
}
