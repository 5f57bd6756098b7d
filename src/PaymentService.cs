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

	public string GetClientIdToDisplay()
	{
		return GlobalSetup.deviceID;
	}

	public bool CanLoginWithFacebook()
	{
		return partner == PartnerKind.Facebook;
	}

	public bool CanLoginWithGoogle()
	{
		return partner == PartnerKind.GooglePlus;
	}

	public bool CanLoginWithOk()
	{
		return partner == PartnerKind.Ok || partner == PartnerKind.OkAndroid;
	}
}
