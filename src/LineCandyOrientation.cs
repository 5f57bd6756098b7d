/// <summary>
/// The direction a line candy clears.
/// </summary>
public enum LineCandyOrientation
{
	Horizontal,
	Vertical,
}
