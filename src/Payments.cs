using UnityEngine;

/// <summary>
/// The game's face over the store (The.paymentService).
/// </summary>
public static class Payments
{
	public static bool PaymentServiceExists()
	{
		return The.paymentService != null;
	}

	/// <summary>
	/// No purchase is ever granted here: the store answers every payment as unpaid.
	/// </summary>
	public static void Purchase(PurchaseKind kind)
	{
		Debug.Log("Payments: purchase of " + kind + " not paid");
	}
}
