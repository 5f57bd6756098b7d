/// <summary>
/// A background music track.
/// </summary>
public enum MusicTrackKind
{
	MainMenu,
	InGame,
	FinalScreen
}
