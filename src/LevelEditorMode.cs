/// <summary>
/// Names six modes of the level editor, from Palette to Special.
/// </summary>
public enum LevelEditorMode
{
	Palette,
	Shift,
	Teleport,
	Options,
	Tutorial,
	Special,
}
