/// <summary>
/// A resource the player owns. The names are written to saves and sent to the server as text.
/// PREMIUM_ACCOUNT and NO_ADS are enchants: owned or not.
/// </summary>
public enum WealthType
{
	RUBIES,
	LIVES,
	GOLD,
	STARS,
	PREMIUM_ACCOUNT,
	NO_ADS,
}
