/// <summary>
/// The direction in which candies of a cell fall. None: no special gravity (falls down, no marker).
/// </summary>
public enum GravityDirection
{
	Down = 0,
	Left = 1,
	Up = 2,
	Right = 3,
	None = 4,
}
