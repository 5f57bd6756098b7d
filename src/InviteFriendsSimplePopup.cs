/*
 * Shows the invite-benefits popup the first time friends are invited in a run, and calls
 * Friends.InviteFriends directly after that. shownBenefits is static, so it resets only when the
 * app restarts. It is set only when the popup is actually shown.
 */
using UnityEngine;
using System;

public class InviteFriendsSimplePopup : IngamePopup
{
    public UIButton inviteButton;

    public static bool shownBenefits = false;

    public static void ShowPopup(Action onCloseAction = null)
    {
        if (Friends.IsFriendsSupported())
        {
            if (!shownBenefits) {

                IngamePopup prefab = PrefabLibrary.GetPopup(typeof (InviteFriendsSimplePopup));
                if (prefab != null) {
                    InviteFriendsSimplePopup popup = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<InviteFriendsSimplePopup>();
                    // onCloseAction is used only on this path; the direct-invite and unsupported
                    // paths never run it.
                    popup.onClose = onCloseAction;
                    popup.Init();
                    popup.StartAnimation();
                    shownBenefits = true;
                } else {
                    Debug.Log("InviteFriendsSimplePopup not found - just inviting!");
                    Friends.InviteFriends();                    
                }
            }
            else
            {
                Debug.Log("Benifits already shown! Just inviting!");
                Friends.InviteFriends();
            }

        } else {
            Debug.Log("No friends supported yet for this partner");
        }
    }

    private void Init()
    {
        // Set replaces any handlers already on the button.
        EventDelegate.Set(inviteButton.onClick, Friends.InviteFriends);
    }
}
