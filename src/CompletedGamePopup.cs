/*
 * Shows the game-completed popup, or the same header and description in a plain ConfirmPopup,
 * separated by a blank line, when the prefab is missing.
 */
using UnityEngine;

public class CompletedGamePopup : IngamePopup {
    public static void ShowPopup(System.Action onClose = null) {
        var prefab = PrefabLibrary.GetPopup(typeof(CompletedGamePopup));
        if (prefab != null) {
            CompletedGamePopup popup = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<CompletedGamePopup>();
            popup.onClose = onClose;
            popup.StartAnimation();
        } else {
            ConfirmPopup.ShowPopup(Localization.Get("GameCompletedHeader") + "\n\n" + Localization.Get("GameCompletedDescr"));
        }
    }
}
