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

	/// <summary>
	/// Corners sit on grid vertices, so both loops include the upper bound. isAvailable must accept
	/// -1 and one-past-the-end indices.
	/// </summary>
	public void FillCorners(int numberOfColumns, int numberOfRows, Func<int, int, bool> isAvailable, Action<int, int, GameObject> result)
	{
		for (int i = 0; i <= numberOfColumns; i++)
		{
			for (int num = 0; num <= numberOfRows; num++)
			{
				bool arg = isAvailable(i, num - 1);
				bool arg2 = isAvailable(i, num);
				bool arg3 = isAvailable(i - 1, num);
				bool arg4 = isAvailable(i - 1, num - 1);
				// Bit 1 is (i,num-1), 2 is (i,num), 4 is (i-1,num), 8 is (i-1,num-1). Only column
				// i available gives 3. Full coverage needs 16 corners.
				int num2 = ((!arg) ? 0 : 1) + ((!arg2) ? 0 : 2) + ((!arg3) ? 0 : 4) + ((!arg4) ? 0 : 8);
				if (num2 >= corners.Length)
				{
					Debug.LogError("Not corner with index " + num2);
					continue;
				}
				Corner corner = corners[num2];
				if (corner.variants.Length == 0)
				{
					Debug.LogError("Not corner with index " + num2);
					continue;
				}
				int num3 = 0;
				switch (fillKind)
				{
				case CornerFillKind.Default:
				case CornerFillKind.Random:
					num3 = UnityEngine.Random.Range(0, corner.variants.Length);
					break;
				case CornerFillKind.Anternation:
					// With 3 variants, vertex (2,2) gets variant 4 % 3 = 1.
					num3 = (i + num) % corner.variants.Length;
					break;
				}
				result(i, num, Utils.GetArrayElement(corner.variants, num3, true));
			}
		}
	}
}
