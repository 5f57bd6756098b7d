// Stand-in for NGUI's UITable: lays out its active children in columns, each cell as large as the widgets in its row and column.
using System.Collections.Generic;
using UnityEngine;

public class UITable : UIWidgetContainer
{
	public enum Sorting
	{
		None,
		Alphabetic
	}

	public int columns;
	public Sorting sorting = Sorting.None;
	public bool hideInactive = true;
	public Vector2 padding = Vector2.zero;

	/// <summary>
	/// Places the children left to right, columns per row (0: one row), rows downward; each
	/// child's size is its widget's size (none: 0), plus padding on every side.
	/// </summary>
	public virtual void Reposition()
	{
		List<Transform> children = GetLayoutChildren(transform, hideInactive, sorting == Sorting.Alphabetic);
		int perRow = columns > 0 ? columns : Mathf.Max(1, children.Count);
		int rows = (children.Count + perRow - 1) / perRow;
		float[] colWidth = new float[perRow];
		float[] rowHeight = new float[rows];
		for (int i = 0; i < children.Count; i++)
		{
			UIWidget w = children[i].GetComponent<UIWidget>();
			float width = w != null ? w.width : 0f;
			float height = w != null ? w.height : 0f;
			colWidth[i % perRow] = Mathf.Max(colWidth[i % perRow], width + padding.x * 2f);
			rowHeight[i / perRow] = Mathf.Max(rowHeight[i / perRow], height + padding.y * 2f);
		}
		float y = 0f;
		for (int row = 0; row < rows; row++)
		{
			float x = 0f;
			for (int col = 0; col < perRow && row * perRow + col < children.Count; col++)
			{
				Transform t = children[row * perRow + col];
				t.localPosition = new Vector3(x + padding.x, y - padding.y, t.localPosition.z);
				x += colWidth[col];
			}
			y -= rowHeight[row];
		}
	}

	internal static List<Transform> GetLayoutChildren(Transform parent, bool activeOnly, bool byName)
	{
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform t = parent.GetChild(i);
			if (!activeOnly || t.gameObject.activeSelf)
			{
				children.Add(t);
			}
		}
		if (byName)
		{
			children.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		}
		return children;
	}
}
