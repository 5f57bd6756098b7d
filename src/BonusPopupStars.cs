/*
 * Shows a popup announcing how many stars a bonus gave.
 */
using UnityEngine;

public class BonusPopupStars : IngamePopup {
    public UILabel PopupName;

    /// <summary>
    /// If the prefab is missing, it logs a warning and returns without calling onClose.
    /// </summary>
    public static void ShowPopup(BonusResponse bonusResponse, System.Action onClose = null) {
        var prefab = PrefabLibrary.GetPopup(typeof(BonusPopupStars));
        if (prefab == null) {
            Debug.LogWarning("Popup not found: BonusPopupStars");

            return;
        }
        var popup = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<BonusPopupStars>();
        popup.SetBonus(bonusResponse);
        popup.onClose = onClose;
        popup.StartAnimation();
    }

    public void SetBonus(BonusResponse bonusResponse) {
        // The raw amount fills the "GiftGotStars" template.
        PopupName.text = string.Format(Localization.Get("GiftGotStars"), bonusResponse.amount);
    }
}
