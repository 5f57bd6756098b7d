using System;

/// <summary>
/// A level target: collect Count items of a kind and colour (Random: any colour).
/// </summary>
[Serializable]
public class ItemCount
{
	public int Count;
	public ItemKind ItemKind;
	public ColorKind Color;

	public ItemCount()
	{
	}
}
