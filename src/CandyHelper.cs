/// <summary>
/// Static facts about item kinds.
/// </summary>
public static class CandyHelper
{
	public static bool HasColor(ItemKind kind)
	{
		switch (kind)
		{
			case ItemKind.Normal:
			case ItemKind.LineCandy:
			case ItemKind.LineHorizontal:
			case ItemKind.LineVertical:
			case ItemKind.Fantik:
			case ItemKind.Harvest:
			case ItemKind.BonusTime:
			case ItemKind.BonusTurn:
				return true;
			default:
				return false;
		}
	}

	/// <summary>
	/// The number of cells an item covers from its anchor cell: 2×2 for a cake, else 1×1.
	/// </summary>
	public static void GetCandyDimensions(ItemKind kind, out int width, out int height)
	{
		if (kind == ItemKind.Cake)
		{
			width = 2;
			height = 2;
		}
		else
		{
			width = 1;
			height = 1;
		}
	}
}
