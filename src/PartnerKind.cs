/// <summary>
/// The distribution partner the build runs for; it decides login, payments and the logo splash.
/// </summary>
public enum PartnerKind
{
	Facebook,
	GooglePlus,
	Ok,
	OkAndroid,
	Nopay
}
