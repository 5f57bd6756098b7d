/// <summary>
/// Which game mode this build runs.
/// </summary>
public enum GameKind
{
	Campaign,
	CardWars,
}
