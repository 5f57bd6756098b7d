// Stand-in for NGUI's NGUITools: child creation, recursive activation, destruction, parent and camera look-ups, widget colliders.
using UnityEngine;

public static class NGUITools
{
	public static string clipboard { get; set; }

	/// <summary>
	/// Clones the prefab under parent, keeping the prefab's local position, rotation and scale,
	/// and gives the clone the parent's layer.
	/// </summary>
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		Transform t = go.transform;
		Vector3 pos = prefab.transform.localPosition;
		Quaternion rot = prefab.transform.localRotation;
		Vector3 scale = prefab.transform.localScale;
		if (parent != null)
		{
			t.parent = parent.transform;
			go.layer = parent.layer;
		}
		t.localPosition = pos;
		t.localRotation = rot;
		t.localScale = scale;
		return go;
	}

	/// <summary>
	/// Activating also activates the children when every child is inactive (the older nested
	/// scheme); deactivating touches only the object itself.
	/// </summary>
	public static void SetActive(GameObject go, bool state)
	{
		if (go == null)
		{
			return;
		}
		if (state)
		{
			Activate(go.transform);
		}
		else
		{
			go.SetActive(false);
		}
	}

	private static void Activate(Transform t)
	{
		t.gameObject.SetActive(true);
		int count = t.childCount;
		for (int i = 0; i < count; i++)
		{
			if (t.GetChild(i).gameObject.activeSelf)
			{
				return;
			}
		}
		for (int i = 0; i < count; i++)
		{
			Activate(t.GetChild(i));
		}
	}

	public static bool GetActive(GameObject go)
	{
		return go != null && go.activeInHierarchy;
	}

	/// <summary>
	/// A game object leaves its parent at once and is destroyed at the end of the frame.
	/// </summary>
	public static void Destroy(Object obj)
	{
		if (obj == null)
		{
			return;
		}
		GameObject go = obj as GameObject;
		if (go != null)
		{
			go.transform.parent = null;
		}
		Object.Destroy(obj);
	}

	public static void DestroyImmediate(Object obj)
	{
		if (obj != null)
		{
			Object.DestroyImmediate(obj);
		}
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return go == null ? null : FindInParents<T>(go.transform);
	}

	public static T FindInParents<T>(Transform trans) where T : Component
	{
		for (Transform t = trans; t != null; t = t.parent)
		{
			T comp = t.GetComponent<T>();
			if (comp != null)
			{
				return comp;
			}
		}
		return null;
	}

	/// <summary>
	/// The first active camera whose culling mask holds the layer.
	/// </summary>
	public static Camera FindCameraForLayer(int layer)
	{
		int mask = 1 << layer;
		Object[] cameras = Object.FindObjectsOfType(typeof(Camera));
		foreach (Object obj in cameras)
		{
			Camera cam = obj as Camera;
			if (cam != null && cam.enabled && (cam.cullingMask & mask) != 0)
			{
				return cam;
			}
		}
		return null;
	}

	/// <summary>
	/// Sizes the object's BoxCollider to its widget's rectangle.
	/// </summary>
	public static void UpdateWidgetCollider(GameObject go)
	{
		if (go == null)
		{
			return;
		}
		BoxCollider box = go.GetComponent<BoxCollider>();
		UIWidget w = go.GetComponent<UIWidget>();
		if (box == null || w == null)
		{
			return;
		}
		Vector2 offset = w.pivotOffset;
		box.center = new Vector3((0.5f - offset.x) * w.width, (0.5f - offset.y) * w.height, 0f);
		box.size = new Vector3(w.width, w.height, 0f);
	}

	/// <summary>
	/// Nothing is heard here.
	/// </summary>
	public static void PlaySound(AudioClip clip)
	{
	}
}
