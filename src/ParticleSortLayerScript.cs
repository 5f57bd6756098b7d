/*
 * At Start, also in edit mode, puts this ParticleSystem's renderer on the "Effects" sorting layer.
 */
using UnityEngine;

[ExecuteInEditMode]
public class  ParticleSortLayerScript : MonoBehaviour {
	
	void Start () {
		Renderer particleRenderer = GetComponent<ParticleSystem>().GetComponent<Renderer>();
		particleRenderer.sortingLayerName = "Effects";
	}
}
