/// <summary>
/// Difficulty of a level, for level-dependent curves.
/// </summary>
public enum DifficultyLevel
{
	None,
	Easy,
	Normal,
	Hard,
}
