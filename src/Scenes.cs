/// <summary>
/// The game's scenes. The names are the scene names, and the build lists them in this order, so
/// the loader is scene 0 and the main menu scene 1.
/// </summary>
public enum Scenes
{
	Loader,
	Main,
	Map,
	Game,
	Editor,
	PopupsTest
}
