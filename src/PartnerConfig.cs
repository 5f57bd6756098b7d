/// <summary>
/// What a partner allows.
/// </summary>
public class PartnerConfig
{
	public bool authDisabled;

	/// <summary>
	/// A partner without payments has no game-server login either.
	/// </summary>
	public PartnerConfig(PartnerKind partner)
	{
		authDisabled = partner == PartnerKind.Nopay;
	}
}
