using System;

/// <summary>
/// Design-time description of one board square, read by Cell when the board is built.
/// </summary>
[Serializable]
public class CellConfig
{
	public bool isAvalable = true;
	public bool isPassable;
	public bool cage;
	public bool collector;
	public GeneratorState generator = GeneratorState.AutoDetect;
	public ItemKind startItem = ItemKind.Normal;
	public ColorKind startColor = ColorKind.Random;
	public CellKind cellKind = CellKind.Normal;
	public GravityDirection gravity = GravityDirection.None;
	public TeleportConfig teleport;
	public SpellKind bonusBooster = SpellKind.None;

	public CellConfig()
	{
	}

	public bool TeleportEnabled()
	{
		return teleport != null && teleport.enabled;
	}

	/// <summary>
	/// Empties the cell: no item, no blocker, no cage or collector; it stays available.
	/// </summary>
	public void Clear()
	{
		startItem = ItemKind.None;
		startColor = ColorKind.Random;
		cellKind = CellKind.Normal;
		cage = false;
		collector = false;
		bonusBooster = SpellKind.None;
	}

	/// <summary>
	/// Back to a plain playable cell holding a random normal candy.
	/// </summary>
	public void SetDefault()
	{
		Clear();
		isAvalable = true;
		isPassable = false;
		startItem = ItemKind.Normal;
		generator = GeneratorState.AutoDetect;
		gravity = GravityDirection.None;
		teleport = null;
	}

	/// <summary>
	/// The cell's layer covers the candy (Jelly3, Jelly4, Creme, Chocolate), so it holds no candy.
	/// </summary>
	public bool IsCellOverCandy()
	{
		return cellKind == CellKind.Jelly3 || cellKind == CellKind.Jelly4 || cellKind == CellKind.Creme || cellKind == CellKind.Chocolate;
	}
}
