/*
 * Picks a corner prefab for every grid vertex, based on which of the up to four cells meeting
 * there are available. Each pick is passed to the result callback together with the vertex
 * coordinates.
 */
using System;
using UnityEngine;

[Serializable]
public class Corner
{
	public GameObject[] variants;
}

[Serializable]
public class Corners
{
	public CornerFillKind fillKind;

	public Corner[] corners;

	public void FillCorners(int numberOfColumns, int numberOfRows, Func<int, int, bool> isAvailable, Action<int, int, GameObject> result)
	{
		// The loops are inclusive so that edge vertices are visited. isAvailable therefore
		// receives -1, numberOfColumns and numberOfRows, and must answer for cells outside the
		// grid.
		for (int i = 0; i <= numberOfColumns; i++)
		{
			for (int row = 0; row <= numberOfRows; row++)
			{
				bool thisColumnPrevRow = isAvailable(i, row - 1);
				bool thisColumnThisRow = isAvailable(i, row);
				bool prevColumnThisRow = isAvailable(i - 1, row);
				bool prevColumnPrevRow = isAvailable(i - 1, row - 1);
				// Bit 1 is (i,row-1), 2 is (i,row), 4 is (i-1,row), 8 is (i-1,row-1). Only column
				// i available gives 3. Full coverage needs 16 corners.
				int cornerIndex = (thisColumnPrevRow ? 1 : 0) + (thisColumnThisRow ? 2 : 0) + (prevColumnThisRow ? 4 : 0) + (prevColumnPrevRow ? 8 : 0);
				// A missing corner or an empty variant list logs an error and skips the vertex, so
				// result is not called for it.
				if (cornerIndex >= corners.Length)
				{
					Debug.LogError("Not corner with index " + cornerIndex);
					continue;
				}
				Corner corner = corners[cornerIndex];
				if (corner.variants.Length == 0)
				{
					Debug.LogError("Not corner with index " + cornerIndex);
					continue;
				}
				int variantIndex = 0;
				// Default and Random pick a random variant. Anternation cycles by i+row, so with 2
				// variants neighbouring vertices alternate like a checkerboard. Any other kind
				// uses variant 0.
				switch (fillKind)
				{
				case CornerFillKind.Default:
				case CornerFillKind.Random:
					variantIndex = UnityEngine.Random.Range(0, corner.variants.Length);
					break;
				case CornerFillKind.Anternation:
					variantIndex = (i + row) % corner.variants.Length;
					break;
				}
				result(i, row, Utils.GetArrayElement(corner.variants, variantIndex, true));
			}
		}
	}
}
