using System;

/// <summary>
/// A level rule: the generators drop Count items of a kind and colour every Interval moves.
/// </summary>
[Serializable]
public class ItemGeneratorConfig
{
	public int Count;
	public int Interval;
	public ItemKind ItemKind;
	public ColorKind ColorKind;

	public ItemGeneratorConfig()
	{
	}
}
