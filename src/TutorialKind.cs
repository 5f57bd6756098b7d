/// <summary>
/// Which tutorial screen to show.
/// </summary>
public enum TutorialKind
{
	None,
	Match3Vertical,
	Match3Horizontal,
	LineCandyHorizontalCreate,
	LineCandyVerticalCreate,
	LineCandyVerticalActivate,
	LineCandyHorizontalActivate,
	MegaCandyCreate,
	MegaCandyActivate,
	FantikGCreate,
	FantikTCreate,
	FantikActivate,
	JellyDestroy,
}
