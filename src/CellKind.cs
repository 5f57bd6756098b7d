/// <summary>
/// The blocker layer under (or instead of) the candy of a cell.
/// </summary>
public enum CellKind
{
	Normal,
	Jelly,
	Jelly2,
	Jelly3,
	Jelly4,
	Creme,
	Chocolate,
	MovingJelly,
}
