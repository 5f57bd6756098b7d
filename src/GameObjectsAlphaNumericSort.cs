/*
 * Reorders this object's direct children by name on every Update, in edit mode as well. The
 * ordinal comparison puts "Item10" before "Item2".
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[ExecuteInEditMode]
public class GameObjectsAlphaNumericSort : MonoBehaviour
{
	private void Update()
	{
		Sort();
	}

	private void Sort()
	{
		// Children are copied into a list first because their sibling order changes while indexes
		// are reassigned.
		List<Transform> children = new List<Transform>();
		foreach (Transform child in base.transform)
		{
			children.Add(child);
		}
		children.Sort(TransformComparable);
		int index = 0;
		foreach (Transform child in children)
		{
			child.SetSiblingIndex(index);
			index++;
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
		return string.Compare(lhs.name, rhs.name, StringComparison.Ordinal);
	}
}
