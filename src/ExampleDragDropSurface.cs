using UnityEngine;

/// <summary>
/// Very basic script that creates objects that are children of the current object when items are dropped onto it.
/// </summary>

[AddComponentMenu("NGUI/Examples/Drag and Drop Surface (Example)")]
public class ExampleDragDropSurface : MonoBehaviour
{
	/// <summary>
	/// Read by ExampleDragDropItem to turn placed objects toward the hit normal.
	/// </summary>
	public bool rotatePlacedObject = false;
}
