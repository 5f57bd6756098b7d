// Stand-in for the iTween animation library: scale-to and move-by animations that run over frames, and Stop.
using UnityEngine;

public class iTween : MonoBehaviour
{
	private enum Kind
	{
		ScaleTo,
		MoveBy
	}

	private Kind kind;
	private Vector3 start;
	private Vector3 amount;
	private float duration;
	private float elapsed;

	/// <summary>
	/// Stops and removes every animation on the object; it stays where it is.
	/// </summary>
	public static void Stop(GameObject target)
	{
		if (target == null)
		{
			return;
		}
		foreach (iTween tween in target.GetComponents<iTween>())
		{
			tween.enabled = false;
			Destroy(tween);
		}
	}

	/// <summary>
	/// Scales the object's local scale to scale over time seconds, easing out.
	/// </summary>
	public static void ScaleTo(GameObject target, Vector3 scale, float time)
	{
		Launch(target, Kind.ScaleTo, scale, time);
	}

	/// <summary>
	/// Moves the object by amount along its own axes over time seconds, easing out.
	/// </summary>
	public static void MoveBy(GameObject target, Vector3 amount, float time)
	{
		Launch(target, Kind.MoveBy, amount, time);
	}

	private static void Launch(GameObject target, Kind kind, Vector3 value, float time)
	{
		foreach (iTween other in target.GetComponents<iTween>())
		{
			if (other.kind == kind && other.enabled)
			{
				other.enabled = false;
				Destroy(other);
			}
		}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.duration = time;
		if (kind == Kind.ScaleTo)
		{
			tween.start = target.transform.localScale;
			tween.amount = value - tween.start;
		}
		else
		{
			tween.start = target.transform.localPosition;
			tween.amount = target.transform.localRotation * value;
		}
	}

	protected virtual void Update()
	{
		elapsed += Time.deltaTime;
		float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
		float eased = 1f - (1f - t) * (1f - t) * (1f - t);
		Vector3 v = start + amount * eased;
		if (kind == Kind.ScaleTo)
		{
			transform.localScale = v;
		}
		else
		{
			transform.localPosition = v;
		}
		if (t >= 1f)
		{
			enabled = false;
			Destroy(this);
		}
	}
}
