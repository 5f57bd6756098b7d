using UnityEngine;

public class BonusPopupLife : IngamePopup {
    public UILabel PopupName;

    /// <summary>
    /// Shows nothing and never calls onClose when the prefab is missing.
    /// </summary>
    public static void ShowPopup(BonusResponse bonusResponse, System.Action onClose = null) {
        var gameObject = PrefabLibrary.GetPopup(typeof(BonusPopupLife));
        if (gameObject == null) {
            Debug.LogWarning("Popup not found: BonusPopupLife");

            return;
        }
        var b = NGUITools.AddChild(GuiBase.GetPopupParent(), gameObject.gameObject).GetComponent<BonusPopupLife>();
        b.SetBonus(bonusResponse);
        b.onClose = onClose;
        b.StartAnimation();
    }

    /// <summary>
    /// A null response still shows the popup, with 0 lives.
    /// </summary>
    public void SetBonus(BonusResponse bonusResponse) {
        if (bonusResponse != null) {
            PopupName.text = string.Format(Localization.Get("GiftGotLife"), bonusResponse.amount);
        } else {
            PopupName.text = string.Format(Localization.Get("GiftGotLife"), 0);
            Debug.Log("Null bonus response!");
        }
    }
}
