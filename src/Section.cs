using System.Collections.Generic;

/// <summary>
/// The editor's window over the board of the level being edited (EditorGui.level): its rows, the
/// window's size and its offset into the stored rows and cells. The offset is the level's own, so
/// the editor's view, the saved level and the game all see the same shifted board.
/// </summary>
public class Section
{
	public List<Row> rows
	{
		get { return EditorGui.level.rows; }
	}

	public int numberOfRows
	{
		get { return EditorGui.level.numberOfRows; }
	}

	public int numberOfColumns
	{
		get { return EditorGui.level.numberOfColumns; }
	}

	public int offsetX
	{
		get { return EditorGui.level.offsetX; }
		set { EditorGui.level.offsetX = value; }
	}

	public int offsetY
	{
		get { return EditorGui.level.offsetY; }
		set { EditorGui.level.offsetY = value; }
	}
}
