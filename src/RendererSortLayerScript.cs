using UnityEngine;

[ExecuteInEditMode()]
public class RendererSortLayerScript : MonoBehaviour {
	
	public string sortingLayerName = string.Empty;
	public int sortingOrder;
	/// <summary>
	/// Set in Awake, so the sorting is in place before any Start runs. Later field changes are not
	/// picked up.
	/// </summary>
	void Awake () {
		SetSorting();
	}
	
	void SetSorting(){
		Renderer particleRenderer =GetComponent<Renderer>();
		particleRenderer.sortingLayerName = sortingLayerName;
		particleRenderer.sortingOrder = sortingOrder;
	}
}
