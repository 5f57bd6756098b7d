/// <summary>
/// Board helpers shared by the level and the editor.
/// </summary>
public static class LevelConfigBoard
{
	public static CellConfig GetDefaultCell()
	{
		var cell = new CellConfig();
		cell.SetDefault();
		return cell;
	}
}
