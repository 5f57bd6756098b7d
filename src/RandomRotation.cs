/*
 * Gives the object a random local rotation once, each Euler axis drawn between from and to.
 */
using UnityEngine;

public class RandomRotation : MonoBehaviour {
	public Vector3 from;
	public Vector3 to;

	public void Awake () {
		Vector3 r = new Vector3(
			Random.Range ( from.x, to.x ), 
			Random.Range ( from.y, to.y ), 
			Random.Range ( from.z, to.z ) );
		transform.localRotation = Quaternion.Euler(r);
	}
}
