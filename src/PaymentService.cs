using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The partner's account and payment client: the player's id there and the logins it offers.
/// </summary>
public class PaymentService
{
	private readonly PartnerKind partner;

	public PaymentService(PartnerKind partner)
	{
		this.partner = partner;
	}

	/// <summary>
	/// The partner-qualified id, e.g. "facebook_" and the device id.
	/// </summary>
	public string GetClientId()
	{
		return partner.ToString().ToLowerInvariant() + "_" + GetClientIdToDisplay();
	}

	/// <summary>
	/// The partner's name as the game server knows it (the source of gifts and payments).
	/// </summary>
	public string GetPartnerName()
	{
		return partner.ToString();
	}

	/// <summary>
	/// The game's page for this partner, the link of wall posts.
	/// </summary>
	public string GetPartnerUrl()
	{
		return ShareFunctions.GetDomain() + "?partner=" + partner.ToString().ToLowerInvariant();
	}

	public string GetClientIdToDisplay()
	{
		return GlobalSetup.deviceID;
	}

	public bool CanLoginWithFacebook()
	{
		return partner == PartnerKind.Facebook && !SocialNetwork.IsSignedIn;
	}

	public bool CanLoginWithGoogle()
	{
		return partner == PartnerKind.GooglePlus && !SocialNetwork.IsSignedIn;
	}

	public bool CanLoginWithOk()
	{
		return (partner == PartnerKind.Ok || partner == PartnerKind.OkAndroid) && !SocialNetwork.IsSignedIn;
	}

	/// <summary>
	/// The ruby packs the game offers, cheapest first: base and bonus rubies.
	/// </summary>
	private static readonly DictionaryFixed<PurchaseKind, int[]> rubyPacks = new DictionaryFixed<PurchaseKind, int[]>
	{
		{ PurchaseKind.purchase_rubies, new[] { 50, 0 } },
		{ PurchaseKind.purchase_120_rubies, new[] { 100, 20 } },
		{ PurchaseKind.purchase_300_rubies, new[] { 250, 50 } },
		{ PurchaseKind.purchase_700_rubies, new[] { 550, 150 } },
	};

	/// <summary>
	/// The ruby packs that the partner's store sells.
	/// </summary>
	public PurchaseKind[] ListAvailableForSellRubiesPacks()
	{
		List<PurchaseKind> packs = new List<PurchaseKind>();
		foreach (string product in AppStore.ListProducts(rubyPacks.Keys.Select(k => k.ToString())))
		{
			packs.Add((PurchaseKind)Enum.Parse(typeof(PurchaseKind), product));
		}
		return packs.ToArray();
	}

	/// <summary>
	/// Base (index 0) or bonus (1) rubies of a pack; 0 for other products.
	/// </summary>
	public int GetRubies(PurchaseKind kind, int part)
	{
		int[] rubies;
		return rubyPacks.TryGetValue(kind, out rubies) ? rubies[part] : 0;
	}

	public string GetPrice(PurchaseKind kind)
	{
		return AppStore.GetPriceText(kind.ToString());
	}

	public float GetPriceFloat(PurchaseKind kind)
	{
		return AppStore.GetPrice(kind.ToString());
	}

	/// <summary>
	/// The partner's currency sprite; none for a store that shows its price text.
	/// </summary>
	public string GetCurrencyIcon()
	{
		return partner == PartnerKind.Ok || partner == PartnerKind.OkAndroid ? "ok-currency-icon" : string.Empty;
	}

	public void Purchase(PurchaseKind kind, Action<PurchaseKind> onPaid, Action<PurchaseKind, string> onFailed)
	{
		AppStore.Buy(kind.ToString(), product => onPaid(kind), (product, reason) => onFailed(kind, reason));
	}

	public bool ActivateGiftCard(string code)
	{
		return AppStore.Redeem(code);
	}
}
