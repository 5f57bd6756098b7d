using UnityEngine;

/// <summary>
/// Script that makes it easy to create items that can be drag & dropped onto surfaces.
/// </summary>

[AddComponentMenu("NGUI/Examples/Drag and Drop Item (Example)")]
public class ExampleDragDropItem : UIDragDropItem
{
	public GameObject prefab;
	
	/// <summary>
	/// What happens when the drag operation completes.
	/// </summary>
	
	protected override void OnDragDropRelease (GameObject surface)
	{
		// A drop on a surface places a copy of the prefab at the hit point, with the surface's
		// scale, and removes the dragged item. Anything else falls back to the base handling.
		if (surface != null)
		{
			ExampleDragDropSurface dds = surface.GetComponent<ExampleDragDropSurface>();

			if (dds != null)
			{
				GameObject go = NGUITools.AddChild(dds.gameObject, prefab);
				go.transform.localScale = dds.transform.localScale;
				Transform trans = go.transform;
				trans.position = UICamera.lastWorldPosition;
				// Aligns to the hit normal, tilted 90 degrees about X.
				if (dds.rotatePlacedObject) trans.rotation = Quaternion.LookRotation(UICamera.lastHit.normal) * Quaternion.Euler(90f, 0f, 0f);
				NGUITools.Destroy(gameObject);
				return;
			}
		}
		base.OnDragDropRelease(surface);
	}
}
