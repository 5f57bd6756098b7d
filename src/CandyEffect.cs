/*
 * Waits for the attached particle system's duration, then invokes the callback given to
 * ManualStart and destroys its own game object.
 */
using UnityEngine;
using System.Collections;

public class CandyEffect : MonoBehaviour {
	private System.Action onDestroy;

	public void ManualStart(System.Action onDestroy) {
		this.onDestroy = onDestroy;
		StartCoroutine (Delete (gameObject.GetComponent<ParticleSystem>().duration));
	}

	IEnumerator Delete(float duration) {
		yield return new WaitForSeconds (duration);
		onDestroy ();
		Destroy (gameObject);
	}
}
