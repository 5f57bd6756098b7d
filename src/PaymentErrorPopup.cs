/*
 * Opens the payment error popup with an optional close callback, and returns after a warning when
 * the prefab is missing.
 */
using UnityEngine;

public class PaymentErrorPopup : IngamePopup {
	
	public static void ShowPopup(System.Action onClose = null){
		IngamePopup popup = PrefabLibrary.GetPopup(typeof(PaymentErrorPopup));
		if(popup == null){
			Debug.LogWarning("Popup not found: PaymentErrorPopup");
			return;
		}
		
		PaymentErrorPopup ipopup = NGUITools.AddChild( GuiBase.GetPopupParent(), popup.gameObject ).GetComponent<PaymentErrorPopup>();
		ipopup.onClose = onClose;
		ipopup.StartAnimation();
	}
}
