/*
 * Shows one shared popup when a browser blocks a popup, reusing the same instance on every call.
 */
using UnityEngine;

public class PopupBlockedPopup : IngamePopup
{
    public static PopupBlockedPopup popupBlockedPopup;

    public static void ShowPopup(string browserName)
    {
        IngamePopup prefab = PrefabLibrary.GetPopup(typeof (PopupBlockedPopup));
        // The instance is created once and kept in a static field. A destroyed instance compares
        // equal to null in Unity, so a new one is created in that case.
        if (popupBlockedPopup == null)
        {
            popupBlockedPopup = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<PopupBlockedPopup>();
        }

        Debug.Log("Blocked popup at:" + browserName);

        // Any open WaitingForSharePopup is closed before this popup animates.
        if (WaitingForSharePopup.waitingForSharePopup != null)
        {
            WaitingForSharePopup.waitingForSharePopup.Close();
        }

        popupBlockedPopup.StartAnimation();
    }
}
