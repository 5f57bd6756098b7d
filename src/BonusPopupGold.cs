using UnityEngine;

public class BonusPopupGold : IngamePopup {
    public UILabel PopupName;

    /// <summary>
    /// Shows nothing and never calls close when the prefab is missing.
    /// </summary>
    public static void ShowPopup(BonusResponse bonusResponse, System.Action close = null) {
        var gameObject = PrefabLibrary.GetPopup(typeof(BonusPopupGold));
        if (gameObject == null) {
            Debug.LogWarning("Popup not found: BonusPopupGold");

            return;
        }
        var b = NGUITools.AddChild(GuiBase.GetPopupParent(), gameObject.gameObject).GetComponent<BonusPopupGold>();
        b.SetBonus(bonusResponse);
        b.onClose = close;
        b.StartAnimation();
    }

    public void SetBonus(BonusResponse bonusResponse) {
        // The amount gets the gold icon tag appended before it goes into the localized text.
        PopupName.text = string.Format(Localization.Get("GiftGotGold"), bonusResponse.amount + " [gold]");
    }
}
