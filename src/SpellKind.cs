/// <summary>
/// Booster (spell) ids; the names are saved and used in sprite names and localization keys.
/// </summary>
public enum SpellKind
{
	None,
	TimeFreeze,
	Shuffle,
	Joker,
	Mega,
	Killer,
	AddMoves,
	AddTime,
}
