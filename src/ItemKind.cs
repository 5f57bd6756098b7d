/// <summary>
/// The kind of item placed in a cell.
/// </summary>
public enum ItemKind
{
	None,
	Normal,
	LineCandy,
	LineHorizontal,
	LineVertical,
	Fantik,
	Harvest,
	Mega,
	Joker,
	BonusTime,
	BonusTurn,
	BonusBooster,
	Cake,
	Dummy,
}
