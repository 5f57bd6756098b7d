using System.Text;
using UnityEngine;

/// <summary>
/// A small preview of a level's board, shown in the level start popup: one text row a board row,
/// a letter a cell (its kind; a dot for no cell).
/// </summary>
public class Minimap : MonoBehaviour
{
	public UILabel board;

	public void SetLevelConfig(LevelConfig level)
	{
		if (board == null || level == null)
		{
			return;
		}
		StringBuilder text = new StringBuilder();
		foreach (Row row in level.rows)
		{
			foreach (CellConfig cell in row.cells)
			{
				text.Append(cell.isAvalable ? cell.cellKind.ToString()[0] : '.');
			}
			text.Append('\n');
		}
		board.text = text.ToString();
	}
}
