using System;
using System.Collections.Generic;

/// <summary>
/// One board row of cell configs.
/// </summary>
[Serializable]
public class Row
{
	public List<CellConfig> cells = new List<CellConfig>();

	public Row()
	{
	}
}
