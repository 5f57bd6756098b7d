// Stand-in for NGUI's UIDragDropItem: an item that follows the pointer of the UI camera's drag and is dropped on the object under it.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
	private Vector3 mPointer;

	void OnDragStart()
	{
		mPointer = UICamera.lastWorldPosition;
	}

	void OnDrag(Vector2 delta)
	{
		transform.position += UICamera.lastWorldPosition - mPointer;
		mPointer = UICamera.lastWorldPosition;
	}

	void OnDragEnd()
	{
		OnDragDropRelease(UICamera.hoveredObject);
	}

	/// <summary>
	/// Called when the item is released; the base leaves it where it is.
	/// </summary>
	protected virtual void OnDragDropRelease(GameObject surface)
	{
	}
}
