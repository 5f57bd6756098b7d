/// <summary>
/// Three widget states; a default or unset value is Normal.
/// </summary>
public enum WidgetState
{
	Normal,
	Active,
	Passive,
}
