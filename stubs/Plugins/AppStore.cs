// Stand-in for the partner's app store and billing service: it sells the products the game offers at its own prices and refuses every payment as unpaid; only a test's own call to SetPaying makes it pay.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class AppStore
{
	static bool paying;

	static readonly Dictionary<string, float> prices = new Dictionary<string, float>
	{
		{ "premium_account", 4.99f },
		{ "no_ads", 2.99f },
		{ "purchase_rubies", 0.99f },
		{ "purchase_120_rubies", 1.99f },
		{ "purchase_300_rubies", 4.99f },
		{ "purchase_700_rubies", 9.99f },
	};

	/// <summary>
	/// Every purchase asked for, in order.
	/// </summary>
	public static readonly List<string> Purchases = new List<string>();

	/// <summary>
	/// For tests only: the store grants the payments that follow.
	/// </summary>
	public static void SetPaying(bool pay)
	{
		paying = pay;
	}

	/// <summary>
	/// The products offered that this store sells, in the order given.
	/// </summary>
	public static List<string> ListProducts(IEnumerable<string> offered)
	{
		List<string> sold = new List<string>();
		foreach (string product in offered)
		{
			if (prices.ContainsKey(product))
			{
				sold.Add(product);
			}
		}
		return sold;
	}

	public static float GetPrice(string product)
	{
		float price;
		return prices.TryGetValue(product, out price) ? price : 0f;
	}

	public static string GetPriceText(string product)
	{
		return prices.ContainsKey(product) ? "$" + GetPrice(product).ToString("0.00", CultureInfo.InvariantCulture) : string.Empty;
	}

	public static void Buy(string product, Action<string> onPaid, Action<string, string> onFailed)
	{
		Purchases.Add(product);
		Debug.Log("AppStore: purchase of " + product + (paying ? " paid" : " refused: not paid"));
		if (paying)
		{
			onPaid(product);
		}
		else
		{
			onFailed(product, "not paid");
		}
	}

	/// <summary>
	/// The store knows no gift-card code.
	/// </summary>
	public static bool Redeem(string code)
	{
		Debug.Log("AppStore: gift card code " + code + " refused");
		return false;
	}
}
