/// <summary>
/// What a partner allows.
/// </summary>
public class PartnerConfig
{
	public bool authDisabled;

	/// <summary>
	/// No real-money shop: rubies come from missions only.
	/// </summary>
	public bool realMoneyPurchaseDisabled;

	public ShareImageSize shareImageSize;

	/// <summary>
	/// The rubies and bonus rubies of each product, as the partner's payment service counts them.
	/// </summary>
	public System.Collections.Generic.Dictionary<PurchaseKind, PriceItem> prices
	{
		get
		{
			var result = new System.Collections.Generic.Dictionary<PurchaseKind, PriceItem>();
			foreach (PurchaseKind kind in System.Enum.GetValues(typeof(PurchaseKind)))
			{
				result[kind] = new PriceItem { baseRubies = The.paymentService.GetRubies(kind, 0), bonusRubies = The.paymentService.GetRubies(kind, 1) };
			}
			return result;
		}
	}

	/// <summary>
	/// A partner without payments has no game-server login and no real-money shop either.
	/// </summary>
	public PartnerConfig(PartnerKind partner)
	{
		authDisabled = partner == PartnerKind.Nopay;
		realMoneyPurchaseDisabled = partner == PartnerKind.Nopay;
	}
}
