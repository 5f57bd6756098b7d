using UnityEngine;

public class BonusPopupRuby : IngamePopup {
    public UILabel PopupName;

    /// <summary>
    /// Shows nothing and never calls onClose when the prefab is missing.
    /// </summary>
    public static void ShowPopup(BonusResponse bonusResponse, System.Action onClose = null) {
        var gameObject = PrefabLibrary.GetPopup(typeof(BonusPopupRuby));
        if (gameObject == null) {
            Debug.LogWarning("Popup not found: BonusPopupRuby");

            return;
        }
        var b = NGUITools.AddChild(GuiBase.GetPopupParent(), gameObject.gameObject).GetComponent<BonusPopupRuby>();
        b.SetBonus(bonusResponse);
        b.onClose = onClose;
        b.StartAnimation();
    }

    public void SetBonus(BonusResponse bonusResponse) {
        // The amount gets the ruby icon tag appended before it goes into the localized text.
        PopupName.text = string.Format(Localization.Get("GiftGotRuby"), bonusResponse.amount + " [ruby]");
    }
}
