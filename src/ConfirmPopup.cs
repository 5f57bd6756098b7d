/*
 * Builds a general message popup with a header, an optional confirm button and the inherited close
 * button. Many other popups use it for notices and errors.
 */
using UnityEngine;

public class ConfirmPopup : IngamePopup {
    public UILabel Header;
    public UIButton ConfirmButton;
    public UILabel ConfirmLabel;

    internal System.Action onConfirm;

    /// <summary>
    /// onClose is assigned before Init. The confirm button appears only when both a button text and
    /// an action are given.
    /// </summary>
    public static void ShowPopup(string headerText, string buttonText = "", System.Action confirmAction = null, System.Action onClose = null) {
        var go = PrefabLibrary.GetPopup(typeof(ConfirmPopup));
        ConfirmPopup popup = NGUITools.AddChild(GuiBase.GetPopupParent(), go.gameObject).GetComponent<ConfirmPopup>();
        popup.onClose = onClose;
        popup.Init(headerText, buttonText, confirmAction);
        popup.StartAnimation();
    }

    internal void Init(string headerText, string buttonText, System.Action confirmAction) {
        Header.text = headerText;
        ConfirmLabel.text = buttonText;
        onConfirm = confirmAction;


        // Without a label or an action, the confirm button is hidden and the close button is
        // centred horizontally, keeping its y position.
        if (string.IsNullOrEmpty(buttonText) || confirmAction == null) {
            NGUITools.SetActive(ConfirmButton.gameObject, false);

            CloseButton.transform.localPosition = new Vector2(0, CloseButton.transform.localPosition.y);
        }
    }

    protected override void ManualStart() {
        UIEventListener.Get(ConfirmButton.gameObject).onClick = (GameObject a) => {
            // The popup closes before onConfirm runs, so the action may open another popup.
            Close();
            if (onConfirm != null) {
                onConfirm.Invoke();
            }
        };
    }
}
