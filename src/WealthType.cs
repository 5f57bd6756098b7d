/// <summary>
/// A resource the player owns. The names are written to saves and sent to the server as text.
/// </summary>
public enum WealthType
{
	RUBIES,
	LIVES,
	GOLD,
	STARS,
}
