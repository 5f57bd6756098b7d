/*
 * Applies the configured sorting layer name and order to this object's renderer once, in Awake,
 * which also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode()]
public class RendererSortLayerScript : MonoBehaviour {
	
	public string sortingLayerName = string.Empty;
	public int sortingOrder;
	void Awake () {
		SetSorting();
	}
	
	void SetSorting(){
		Renderer targetRenderer =GetComponent<Renderer>();
		targetRenderer.sortingLayerName = sortingLayerName;
		targetRenderer.sortingOrder = sortingOrder;
	}
}
