using UnityEngine;

public class BonusPopupStars : IngamePopup {
    public UILabel PopupName;

    /// <summary>
    /// Shows nothing and never calls onClose when the prefab is missing.
    /// </summary>
    public static void ShowPopup(BonusResponse bonusResponse, System.Action onClose = null) {
        var gameObject = PrefabLibrary.GetPopup(typeof(BonusPopupStars));
        if (gameObject == null) {
            Debug.LogWarning("Popup not found: BonusPopupStars");

            return;
        }
        var b = NGUITools.AddChild(GuiBase.GetPopupParent(), gameObject.gameObject).GetComponent<BonusPopupStars>();
        b.SetBonus(bonusResponse);
        b.onClose = onClose;
        b.StartAnimation();
    }

    public void SetBonus(BonusResponse bonusResponse) {
        // Unlike the gold and ruby popups, the amount is shown with no icon tag.
        PopupName.text = string.Format(Localization.Get("GiftGotStars"), bonusResponse.amount);
    }
}
