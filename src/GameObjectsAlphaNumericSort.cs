using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class GameObjectsAlphaNumericSort : MonoBehaviour
{
	/// <summary>
	/// Reorders children every frame, in edit mode too, so added or renamed children move at once.
	/// </summary>
	private void Update()
	{
		Sort();
	}

	private void Sort()
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform item2 in base.transform)
		{
			list.Add(item2);
		}
		list.Sort(TransformComparable);
		int num = 0;
		foreach (Transform item in list)
		{
			item.SetSiblingIndex(num);
			num++;
		}
	}

	public int TransformComparable(Transform lhs, Transform rhs)
	{
		if (lhs == rhs)
		{
			return 0;
		}
		if (lhs == null)
		{
			return -1;
		}
		if (rhs == null)
		{
			return 1;
		}
		// Ordinal order puts "Item10" before "Item2" and uppercase before lowercase.
		return string.Compare(lhs.name, rhs.name, StringComparison.Ordinal);
	}
}
