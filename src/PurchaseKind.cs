/// <summary>
/// Store product ids; the names are the product keys.
/// </summary>
public enum PurchaseKind
{
	premium_account,
	no_ads,
	purchase_rubies,
	purchase_120_rubies,
	purchase_300_rubies,
	purchase_700_rubies,
}
