/// <summary>
/// The engine's quality levels, lowest first: their index is the QualitySettings level, and the
/// name is a localization key.
/// </summary>
public enum Quality
{
	LegacyMobile,
	CommonMobile,
	TopMobile,
	Simple,
	Good,
	Beautiful,
	Fantastic,
}
