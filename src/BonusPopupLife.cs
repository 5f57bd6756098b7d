/*
 * Shows a popup announcing how many lives a bonus gave.
 */
using UnityEngine;

public class BonusPopupLife : IngamePopup {
    public UILabel PopupName;

    /// <summary>
    /// If the prefab is missing, it logs a warning and returns without calling onClose.
    /// </summary>
    public static void ShowPopup(BonusResponse bonusResponse, System.Action onClose = null) {
        var prefab = PrefabLibrary.GetPopup(typeof(BonusPopupLife));
        if (prefab == null) {
            Debug.LogWarning("Popup not found: BonusPopupLife");

            return;
        }
        var popup = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<BonusPopupLife>();
        popup.SetBonus(bonusResponse);
        popup.onClose = onClose;
        popup.StartAnimation();
    }

    public void SetBonus(BonusResponse bonusResponse) {
        // A null response still shows the message, with an amount of 0, and the fallback is
        // logged.
        if (bonusResponse != null) {
            PopupName.text = string.Format(Localization.Get("GiftGotLife"), bonusResponse.amount);
        } else {
            PopupName.text = string.Format(Localization.Get("GiftGotLife"), 0);
            Debug.Log("Null bonus response!");
        }
    }
}
