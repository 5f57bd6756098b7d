/*
 * Shows a popup announcing an artifact bonus, using the bonus name both as the sprite name and as
 * a localization key.
 */
using UnityEngine;

public class BonusPopupArtifact : IngamePopup {
    public UILabel PopupName;
    public UISprite ArtifactTexture;

    /// <summary>
    /// If the prefab is missing, it logs a warning and returns, so onClose is never invoked.
    /// </summary>
    public static void ShowPopup(BonusResponse bonusResponse, System.Action onClose = null) {
        var prefab = PrefabLibrary.GetPopup(typeof(BonusPopupArtifact));
        if (prefab == null) {
            Debug.LogWarning("Popup not found: BonusPopupArtifact");

            return;
        }
        var popup = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<BonusPopupArtifact>();
        popup.SetBonus(bonusResponse);
        popup.onClose = onClose;
        popup.StartAnimation();
    }

    public void SetBonus(BonusResponse bonusResponse) {
        Debug.Log(bonusResponse);
        ArtifactTexture.spriteName = bonusResponse.name;
        // The localized artifact name is inserted into the localized "GiftGotArtifact" template.
        PopupName.text = string.Format(Localization.Get("GiftGotArtifact"), Localization.Get(bonusResponse.name));
    }
}
