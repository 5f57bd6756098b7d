/// <summary>
/// The player's race; None (0) means none chosen.
/// </summary>
public enum Race
{
	None,
}
