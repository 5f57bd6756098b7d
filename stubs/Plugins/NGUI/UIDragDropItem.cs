// Stand-in for NGUI's UIDragDropItem: an item that can be dropped on a surface (there is no dragging here).
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	/// <summary>
	/// Called when the item is released; the base leaves it where it is.
	/// </summary>
	protected virtual void OnDragDropRelease(GameObject surface)
	{
	}
}
