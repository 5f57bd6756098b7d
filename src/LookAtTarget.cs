using UnityEngine;

/// <summary>
/// Continuously rotate the object to look at the specified target.
/// </summary>

[AddComponentMenu("NGUI/Examples/Look At Target")]
public class LookAtTarget : MonoBehaviour
{
	public int level = 0;
	public Transform target;
	public float speed = 8f;

	Transform mTrans;

	void Start () { mTrans = transform; }

	/// <summary>
	/// Rotates the transform every frame.
	/// </summary>
	
	void LateUpdate ()
	{
		if (target != null)
		{
			Vector3 dir = target.position - mTrans.position;
			float mag = dir.magnitude;

			// A near-zero direction has no usable look rotation, so the turn is skipped.
			if (mag > 0.001f)
			{
				Quaternion lookAt = Quaternion.LookRotation(dir);
				// Clamping stops overshoot. At speed 8 and 60 fps each frame closes about 13
				// percent of the gap.
				mTrans.rotation = Quaternion.Slerp(mTrans.rotation, lookAt, Mathf.Clamp01(speed * Time.deltaTime));
			}
		}
	}
}
