/*
 * Lets the player send a support message and copy their client UID, which the popup shows when it
 * opens.
 */
using UnityEngine;
using System;

public class ReportBugPopup : IngamePopup
{
	public UILabel myUid;
    public UIInput message;

	public static void ShowPopup(Action closeAction = null)
	{
		IngamePopup prefab = PrefabLibrary.GetPopup(typeof (ReportBugPopup));
		ReportBugPopup popup = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<ReportBugPopup>();
        popup.onClose = closeAction;
		popup.StartAnimation();
	}

	protected override void ManualAwake()
	{
        myUid.text = Payments.GetClientSystemUid();
        message.value = string.Empty;
	}

	public void SendReport()
	{
        // The message goes to StatisticCollector as a support event, and the popup closes straight
        // after.
        StatisticCollector.SupportEvent(message.value, true);
        Close();
	}

	public void CopyUid()
	{
		// Copies the same UID that myUid shows.
		NGUITools.clipboard = Payments.GetClientSystemUid();
	}
}
