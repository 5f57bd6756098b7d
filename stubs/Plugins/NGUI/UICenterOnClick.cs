// Stand-in for NGUI's UICenterOnClick (with the game's Center call): moves the enclosing scroll view so that this object is at its centre.
using UnityEngine;

public class UICenterOnClick : MonoBehaviour
{
	protected virtual void OnClick()
	{
		Center(false);
	}

	/// <summary>
	/// At once, or over 0.3 seconds.
	/// </summary>
	public void Center(bool immediate)
	{
		Transform parent = transform.parent;
		UIScrollView view = parent != null ? NGUITools.FindInParents<UIScrollView>(parent) : null;
		if (view == null)
		{
			return;
		}
		Transform viewTransform = view.transform;
		Vector3 target = viewTransform.localPosition - (transform.position - viewTransform.position);
		target.z = viewTransform.localPosition.z;
		if (immediate)
		{
			viewTransform.localPosition = target;
		}
		else
		{
			TweenPosition.Begin(view.gameObject, 0.3f, target);
		}
	}
}
