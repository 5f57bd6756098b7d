/*
 * Moves a background layer with the camera by a factor, giving a parallax effect. Init, run from
 * Start and OnEnable, records the starting position and the combined renderer bounds. Each
 * LateUpdate then places the object at its start plus the camera's distance from it, less the
 * bounds offset, times scale; z stays fixed and y moves only with VerticalMovement. With
 * LocalCamera set, the factor applies only while the camera is within the tile's range, and that
 * range also yields a 0 to 1 progress value that drives the optional lens flare.
 */
using UnityEngine;
using System;

public class Background : MonoBehaviour {
	private bool reinit = false;
	public float scale;
	bool LocalCamera = true;
	public bool VerticalMovement;
	public bool MouseReact;
	public LensFlare flare;

	Vector3 cameraAbsPosition;
	Vector3 initialTileAbsPosition;
	Vector3 initialTileLocalPosition;
	Vector3 offset;
	public Camera cam;
	Bounds combinedBounds;
	
	float localCameraKoef;
	float donePercent;

	void Destroy() {
	}
	
	void Awake() {
		cam = Camera.main;
	}
	
	void Start () {
		Init();
	}
	
	public void SetBounds() {
		// Starts from the first renderer found, which may be this object's own, and widens it by
		// every child renderer except this object's; with no renderers the bounds stay empty and
		// the width is 0.
		combinedBounds = new Bounds();
		Renderer childRenderer = transform.GetComponentInChildren<Renderer>();
		if (childRenderer != null) {
			combinedBounds = childRenderer.bounds;
			Renderer[] allChildren = transform.GetComponentsInChildren<Renderer>();
			foreach (Renderer child in allChildren)
			{
				if (child != GetComponent<Renderer>())
				{
					combinedBounds.Encapsulate(child.bounds);
				}
			}
		} else {
			Debug.Log("No renderers found!", gameObject);
		}
	}

	void Gizmo() {
		SetCollider();
		Gizmos.color = new Color(1.0f, 1.0f, 1.0f, 0.3f);
		Vector3 size = Vector3.one;
		size.x = combinedBounds.size.x;
		size.y = combinedBounds.size.y;
		size.z = combinedBounds.size.z;
		Gizmos.DrawWireCube(combinedBounds.center, size);
		//Cube target
		if (scale > 0) {
			// The second box's width follows scale: red at exactly 1, yellow above 1, blue between
			// 0 and 1, and green at 0 or below, where the width is divided by 1 - scale.
			if (scale == 1) {
				Gizmos.color = Color.red;
				size.x = combinedBounds.size.x * 10000;
			} else if (scale > 1) {
				Gizmos.color = Color.yellow;
				size.x = combinedBounds.size.x / (scale - 1);
			} else {
				Gizmos.color = Color.blue;
				size.x = combinedBounds.size.x / (scale - 1);
			}
		} else {
			size.x = combinedBounds.size.x / (1 - scale);
			Gizmos.color = Color.green;
		}
		Gizmos.DrawWireCube(combinedBounds.center + (initialTileAbsPosition - transform.position), size);
	}
	
	void OnDrawGizmos() {
	}

	void OnDrawGizmosSelected() {
		Gizmo();
	}
	
	public void SetCollider() {
		SetBounds();
		
		offset = combinedBounds.center - gameObject.transform.position; 
	}
	
	public float GetWidth() {
		return combinedBounds.size.x;
	}
	
	public float GetXOffset() {
		return offset.x;
	}
	
	public float GetYOffset() {
		return offset.y;
	}
	
	void OnEnable() {
		Init();
	}
	
	float GetCameraWidth() {
		float orthographicHeight = cam.orthographicSize * 2;
		// Width is the height scaled by the screen's aspect: orthographicSize 5 on 1920 by 1080
		// gives a height of 10 and a width of about 17.8.
		float orthographicWidth = Screen.width * orthographicHeight / Screen.height;
		return orthographicWidth;
	}

	internal void EditorUpdate() {
		LateUpdate();
	}
	
	void LateUpdate() {
		if (reinit) {
			Init();
			reinit = false;
		}
		if (cam == null) {
			cam = Camera.main;
		}
		cameraAbsPosition = cam.transform.position;

		if (MouseReact) {
			LocalCamera = false;
			Vector3 screenMiddlePoint = Input.mousePosition - new Vector3(Screen.width/2f, Screen.height/2f, 0);
			Debug.Log(screenMiddlePoint);
			// The mouse's point in the world: the camera's position moved by the mouse's offset from
			// the screen middle, in world units.
			cameraAbsPosition = cam.ScreenToWorldPoint(Input.mousePosition);
		}

		// The factor starts at 0 each frame, so with LocalCamera set, a layer outside the camera's
		// range falls back to its start position.
		localCameraKoef = 0f;
		donePercent = GetTilePercent();
		if (LocalCamera) {
			if (IsTileVisible ()) {
				localCameraKoef = 1.0f;
			}
		} else {
			localCameraKoef = 1.0f;
		}
		
		// Example: with start x 0, offset 0 and scale 0.5, a camera at x 4 puts the layer at x 2;
		// scale 0 keeps it at 0, and scale 1 keeps it under the camera.
		float tileY = initialTileAbsPosition.y;
		//vertical movement by koef
		if (VerticalMovement) {
			tileY = (cameraAbsPosition.y - initialTileAbsPosition.y - GetYOffset()) * (scale * localCameraKoef) + initialTileAbsPosition.y;
		}
		
		if (flare != null) {
			// Brightness peaks at the middle of the range: progress 0.5 gives 1, 0.75 gives 0.5,
			// and 0 or 1 gives 0.
			flare.brightness = 1 - Math.Abs(donePercent - 0.5f) * 2;
		}
		
		//new position = abs + (camera - abs) * koef
		SetPosition(new Vector3((cameraAbsPosition.x - initialTileAbsPosition.x - GetXOffset()) * (scale * localCameraKoef) + initialTileAbsPosition.x, tileY, initialTileAbsPosition.z));
	}
	
	bool IsTileVisible() {
		return (donePercent > 0 && donePercent < 1);
	}
	
	//left 0 center 0.5 right 1
	float GetTilePercent () {
		float orthographicWidth = GetCameraWidth();
		float leftBorder = GetTileLeftBorder(orthographicWidth);
		float rightBorder = GetTileRightBorder(orthographicWidth);
		if (leftBorder > cameraAbsPosition.x) {
			donePercent = 0f;
		}
		if (rightBorder < cameraAbsPosition.x) {
			donePercent = 1f;
		}
		if ((leftBorder < cameraAbsPosition.x) && (cameraAbsPosition.x < rightBorder)) {
			localCameraKoef = 1f;
			// Progress across the range: start x 0, width 10, offset 0 and camera width 20 give
			// borders -15 and 15, so a camera at 7.5 yields 1 - 7.5 / 30 = 0.75.
			donePercent = 1 - (rightBorder - cameraAbsPosition.x) / (rightBorder - leftBorder);
		}
		return donePercent;
	}
	
	float GetBackgroundRightBorder(float cameraWidth) {
		// The range spans the layer width plus one camera width, from where the camera's right
		// edge meets the layer's left edge to where its left edge meets the layer's right edge.
		return initialTileAbsPosition.x + GetWidth()/2 + GetXOffset() + cameraWidth/2;
	}
	
	float GetBackgroundLeftBorder(float cameraWidth) {
		return initialTileAbsPosition.x - GetWidth()/2 + GetXOffset() - cameraWidth/2;
	}
	
	float GetTileRightBorder(float cameraWidth ) {
		return GetBackgroundRightBorder(cameraWidth);
	}
	
	float GetTileLeftBorder(float cameraWidth) {
		return GetBackgroundLeftBorder(cameraWidth);
	}
	
	void SetPosition(Vector3 newPos) {
		transform.position = newPos;
	}

	public void Revert() {
		// Restores the local position captured by the last Init.
		transform.localPosition = initialTileLocalPosition;
		Debug.Log("Transform " + transform.name + " X:" + initialTileLocalPosition.x);
	}

	public void Init() {
		initialTileAbsPosition = transform.position;
		initialTileLocalPosition = transform.localPosition;
		cameraAbsPosition = Vector3.zero;
		// Without LocalCamera, a Background on any ancestor makes Init throw.
		if (!LocalCamera) {
			Transform ancestor = transform.parent;
			while (ancestor != null) {
				if (ancestor.GetComponent<Background>() != null) {
					throw new Exception(string.Format("Nested background components in {0} and {1}", ancestor.name, name));
				}
				ancestor = ancestor.parent;
			}
		}
		SetCollider();
	}
}
