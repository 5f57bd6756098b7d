// Stand-in for NGUI's UICamera: sends the UI events (press, click, drag, hover) to objects by message, and keeps the last touch.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ClickNotification
	{
		None,
		Always
	}

	public class MouseOrTouch
	{
		public GameObject current;
		public GameObject pressed;
		public ClickNotification clickNotification = ClickNotification.Always;
	}

	public delegate void OnScreenResize();

	/// <summary>
	/// Nothing raises this by itself; whoever changes the screen size calls it.
	/// </summary>
	public static OnScreenResize onScreenResize;

	public static UICamera current;
	public static MouseOrTouch currentTouch;
	public static Vector3 lastWorldPosition;
	public static GameObject hoveredObject;
	public static RaycastHit lastHit;

	private static GameObject mSelected;

	/// <summary>
	/// The object that has the focus (keyboard navigation, the last tapped object).
	/// </summary>
	public static GameObject selectedObject
	{
		get { return mSelected; }
		set { mSelected = value; }
	}

	/// <summary>
	/// Sends funcName (with obj as its argument, or none when null) to every script on the
	/// object, if the object is active.
	/// </summary>
	public static void Notify(GameObject go, string funcName, object obj)
	{
		if (go != null && go.activeInHierarchy)
		{
			go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// A press and release on the object, as a player's tap: it becomes the selected object and
	/// gets OnPress(true), OnPress(false) and then OnClick (unless a handler cancelled the click
	/// through currentTouch.clickNotification). Returns false, doing nothing, for a missing or
	/// inactive object.
	/// </summary>
	public static bool Tap(GameObject go)
	{
		if (go == null || !go.activeInHierarchy)
		{
			return false;
		}
		current = FindObjectOfType(typeof(UICamera)) as UICamera;
		MouseOrTouch touch = new MouseOrTouch();
		touch.current = go;
		touch.pressed = go;
		currentTouch = touch;
		lastWorldPosition = go.transform.position;
		selectedObject = go;
		Notify(go, "OnPress", true);
		Notify(go, "OnPress", false);
		if (touch.clickNotification != ClickNotification.None)
		{
			Notify(go, "OnClick", null);
		}
		currentTouch = null;
		current = null;
		return true;
	}

	/// <summary>
	/// A press on the object, a drag of the pointer by delta (screen pixels) in a few moves, and a
	/// release over the collider under the pointer then (hoveredObject): OnPress(true),
	/// OnDragStart, OnDrag(move) each move with lastWorldPosition under the pointer, OnDragEnd,
	/// OnDrop(go) on the hovered object, OnPress(false); no click.
	/// </summary>
	public static void Drag(GameObject go, Vector2 delta)
	{
		const int moves = 5;
		current = FindObjectOfType(typeof(UICamera)) as UICamera;
		currentTouch = new MouseOrTouch();
		currentTouch.current = go;
		currentTouch.pressed = go;
		Camera cam = NGUITools.FindCameraForLayer(go.layer);
		Vector3 start = go.transform.position;
		Vector3 screen = cam != null ? cam.WorldToScreenPoint(start) : start;
		lastWorldPosition = start;
		selectedObject = go;
		Notify(go, "OnPress", true);
		Notify(go, "OnDragStart", null);
		for (int i = 1; i <= moves; i++)
		{
			Vector3 pointer = screen + (Vector3)delta * ((float)i / moves);
			lastWorldPosition = cam != null ? cam.ScreenToWorldPoint(pointer) : pointer;
			Notify(go, "OnDrag", delta / moves);
		}
		hoveredObject = null;
		foreach (Collider c in FindObjectsOfType(typeof(Collider)))
		{
			Bounds b = c.bounds;
			if (c.enabled && !Within(c.transform, go.transform) && Mathf.Abs(lastWorldPosition.x - b.center.x) <= Mathf.Abs(b.size.x) / 2f && Mathf.Abs(lastWorldPosition.y - b.center.y) <= Mathf.Abs(b.size.y) / 2f)
			{
				hoveredObject = c.gameObject;
			}
		}
		Notify(go, "OnDragEnd", null);
		Notify(hoveredObject, "OnDrop", go);
		Notify(go, "OnPress", false);
		currentTouch = null;
		current = null;
	}

	static bool Within(Transform child, Transform parent)
	{
		for (; child != null; child = child.parent)
		{
			if (child == parent)
			{
				return true;
			}
		}
		return false;
	}

	public static T FindInParents<T>(GameObject go) where T : Component
	{
		return NGUITools.FindInParents<T>(go);
	}
}
