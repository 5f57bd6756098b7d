// Stand-in for NGUI's UIKeyNavigation: an object reachable by keys; one that starts selected takes the focus when enabled.
using UnityEngine;

public class UIKeyNavigation : MonoBehaviour
{
	public bool startsSelected;

	protected virtual void OnEnable()
	{
		if (startsSelected && !NGUITools.GetActive(UICamera.selectedObject))
		{
			UICamera.selectedObject = gameObject;
		}
	}
}
