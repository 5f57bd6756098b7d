/*
 * At Start, also in edit mode, copies the configured sorting layer name and order onto this
 * object's renderer.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleRendererSortLayerScript : MonoBehaviour {
	
	public string sortingLayerName;
	public int sortingOrder;
	void Start () {
		Renderer particleRenderer = GetComponent<ParticleRenderer>().GetComponent<Renderer>();
		particleRenderer.sortingLayerName = sortingLayerName;
		particleRenderer.sortingOrder = sortingOrder;
	}
}
