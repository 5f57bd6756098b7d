using UnityEngine;

/// <summary>
/// The game's face over the store (The.paymentService): prices, packs and purchases. A paid
/// purchase grants its rubies or enchant; a refused one shows the payment error popup.
/// </summary>
public static class Payments
{
	public static bool PaymentServiceExists()
	{
		return The.paymentService != null;
	}

	public static void Purchase(PurchaseKind kind)
	{
		Debug.Log("Payments: purchase of " + kind);
		if (!PaymentServiceExists())
		{
			OnFailed(kind, "no payment service");
			return;
		}
		The.paymentService.Purchase(kind, OnPaid, OnFailed);
	}

	static void OnPaid(PurchaseKind kind)
	{
		switch (kind)
		{
			case PurchaseKind.premium_account:
				Wealth.GiveEnchant(WealthType.PREMIUM_ACCOUNT, TransactionType.Purchase);
				break;
			case PurchaseKind.no_ads:
				PlayerPrefs.SetInt("noads", 1);
				Wealth.GiveEnchant(WealthType.NO_ADS, TransactionType.Purchase);
				break;
			default:
				Wealth.Add(WealthType.RUBIES, GetItemValue(kind), TransactionType.Purchase);
				if (IntegrationCallbacks.OnRubiesChanged != null)
				{
					IntegrationCallbacks.OnRubiesChanged();
				}
				break;
		}
	}

	static void OnFailed(PurchaseKind kind, string reason)
	{
		Debug.Log("Payments: purchase of " + kind + " failed: " + reason);
		PaymentErrorPopup.ShowPopup();
	}

	/// <summary>
	/// The store's price text; "" when it has none.
	/// </summary>
	public static string GetItemPrice(PurchaseKind kind)
	{
		return PaymentServiceExists() ? The.paymentService.GetPrice(kind) : string.Empty;
	}

	public static float GetItemPriceFloat(PurchaseKind kind)
	{
		return PaymentServiceExists() ? The.paymentService.GetPriceFloat(kind) : 0f;
	}

	/// <summary>
	/// All the rubies of a pack, base and bonus.
	/// </summary>
	public static int GetItemValue(PurchaseKind kind)
	{
		return GetItemBaseValue(kind) + GetItemBonusValue(kind);
	}

	public static int GetItemBaseValue(PurchaseKind kind)
	{
		return PaymentServiceExists() ? The.paymentService.GetRubies(kind, 0) : 0;
	}

	public static int GetItemBonusValue(PurchaseKind kind)
	{
		return PaymentServiceExists() ? The.paymentService.GetRubies(kind, 1) : 0;
	}

	public static string GetPartnerCurrencyIcon()
	{
		return PaymentServiceExists() ? The.paymentService.GetCurrencyIcon() : string.Empty;
	}

	/// <summary>
	/// The player's id at the partner (shown for support).
	/// </summary>
	public static string GetClientSystemUid()
	{
		return PaymentServiceExists() ? The.paymentService.GetClientId() : GlobalSetup.deviceID;
	}
}
