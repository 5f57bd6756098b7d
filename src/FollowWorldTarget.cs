using UnityEngine;

[ExecuteInEditMode]
public class FollowWorldTarget : MonoBehaviour
{
	public Transform target;
	/// <summary>
	/// Tracks visibility so SetActive is not called every frame.
	/// </summary>
	bool hidden = false;
	
	void LateUpdate() {
		if (target != null) {
			if (target.gameObject.activeInHierarchy) {
				if (hidden) {
					SetChildrenActive(true);
					hidden = false;
				}
				// World to screen through the main camera, then screen to world through the GUI
				// camera, so the label overlays the target.
				transform.position = GuiBase.GuiCamera.ScreenToWorldPoint(Camera.main.WorldToScreenPoint(target.position));
			} else if (!hidden) {
				hidden = true;
				SetChildrenActive(false);
			}
		}
	}

	/// <summary>
	/// The children are hidden, not this object, so LateUpdate goes on and shows them again.
	/// </summary>
	void SetChildrenActive(bool state) {
		for (int i = 0; i < transform.childCount; i++) {
			NGUITools.SetActive(transform.GetChild(i).gameObject, state);
		}
	}
}
