/// <summary>
/// How the world map scrolls; Both and BothVertical also zoom.
/// </summary>
public enum MapScrollType
{
	None,
	Horizontal,
	Vertical,
	Both,
	BothVertical,
}
