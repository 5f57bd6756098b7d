/// <summary>
/// The goal of a level, reached before the moves or the time run out.
/// </summary>
public enum WinCondition
{
	Score,
	ClearJelly,
	ClearChocolate,
	ClearCakes,
	CollectTargetItems,
}
