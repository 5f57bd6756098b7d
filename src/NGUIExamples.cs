using System;
using UnityEngine;

/// <summary>
/// Rotates the attached object around with the mouse.
/// </summary>

[AddComponentMenu("NGUI/Examples/Pan With Mouse")]
public class PanWithMouse : MonoBehaviour
{
	/// <summary>
	/// Speed multipliers.
	/// </summary>

	public Vector2 degrees = new Vector2(5f, 3f);

	/// <summary>
	/// Rotation strength is 1.0 inside this range as a fraction of half width/height.
	/// </summary>

	public float range = 1f;

	private Transform mTrans;
	private Quaternion mStart;
	private Vector2 mRot = Vector2.zero;

	private void Start ()
	{
		mTrans = transform;
		// The starting rotation is kept so each frame sets an offset from it instead of adding to
		// the last frame's result.
		mStart = mTrans.localRotation;
	}

	private void Update ()
	{
		// NGUI's RealTime is not scaled by Time.timeScale, so the easing keeps moving while the
		// game is paused.
		float delta = RealTime.deltaTime;
		
		Vector3 mp = Input.mousePosition;
		float halfWidth  = Screen.width  * 0.5f;
		float halfHeight = Screen.height * 0.5f;
		// The floor of 0.1 keeps the division below finite. A smaller range reaches full strength
		// nearer the centre: with 0.5, a cursor a quarter width off centre is already at 1.
		if (range < 0.1f) range = 0.1f;

		// Calculate the range
		float x = Mathf.Clamp((mp.x - halfWidth) / halfWidth / range, -1f, 1f);
		// For example, on an 800 px wide screen with the mouse at x = 600 and range 1, x = (600 -
		// 400) / 400 = 0.5.
		float y = Mathf.Clamp((mp.y - halfHeight) / halfHeight / range, -1f, 1f);

		// Interpolate the rotation
		mRot = Vector2.Lerp(mRot, new Vector2(x, y), delta * 5f);

		// Calculate the yaw and pitch
		Quaternion yaw = Quaternion.Euler(-mRot.y * degrees.y, mRot.x * degrees.x, 0f);

		// Apply the rotation change
		mTrans.localRotation = mStart * yaw;
	}
}
/// <summary>
/// Example script that illustrates how the popup list's current selection can be used to modify something.
/// </summary>

[RequireComponent(typeof(UIWidget))]
[AddComponentMenu("NGUI/Examples/Set Color on Selection")]
[ExecuteInEditMode]
public class SetColorOnSelection : MonoBehaviour
{
	UIWidget mWidget;

	/// <summary>
	/// Current popup list's selection is the name of the sprite to use.
	/// </summary>

	public void SetSpriteBySelection ()
	{
		if (UIPopupList.current == null) return;
		// The widget is looked up lazily because this also runs in edit mode. Values not listed
		// leave the colour unchanged.
		if (mWidget == null) mWidget = GetComponent<UIWidget>();

		switch (UIPopupList.current.value)
		{
			case "White": mWidget.color = Color.white; break;
			case "Red": mWidget.color = Color.red; break;
			case "Green": mWidget.color = Color.green; break;
			case "Blue": mWidget.color = Color.blue; break;
			case "Yellow": mWidget.color = Color.yellow; break;
			case "Cyan": mWidget.color = Color.cyan; break;
			case "Magenta": mWidget.color = Color.magenta; break;
		}
	}
}
/// <summary>
/// There is nothing special going on with this script -- I just threw it together for the sake of showing how ShaderLOD works.
/// </summary>

[AddComponentMenu("NGUI/Examples/Shader Quality")]
[ExecuteInEditMode]
public class ShaderQuality : MonoBehaviour
{
	int mCurrent = 600;

	void Update ()
	{
		// Quality level 0 gives LOD 100 and level 5 gives 600. mCurrent starts at 600, so at level
		// 5 nothing is written until the level changes.
		int value = (QualitySettings.GetQualityLevel() + 1) * 100;

		if (mCurrent != value)
		{
			mCurrent = value;
			Shader.globalMaximumLOD = mCurrent;
		}
	}
}
/// <summary>
/// Spins the target in the direction opposite mouse movement multiplied in speed.
/// </summary>

[AddComponentMenu("NGUI/Examples/Spin With Mouse")]
public class SpinWithMouse : MonoBehaviour
{
	/// <summary>
	/// Object that will be rotated.
	/// </summary>

	public Transform target;

	/// <summary>
	/// Speed of the rotation.
	/// </summary>

	public float speed = 1f;

	Transform mTrans;

	void Start ()
	{
		mTrans = transform;
	}

	/// <summary>
	/// If there is no target, the mouse will be used to spin this object instead.
	/// </summary>

	void OnDrag (Vector2 delta)
	{
		// Clearing the click notification stops a drag from also counting as a click when it is
		// released.
		UICamera.currentTouch.clickNotification = UICamera.ClickNotification.None;

		if (target != null)
		{
			// Pre-multiplying turns around the parent's Y axis. A 20 px drag right at speed 1
			// turns -10 degrees.
			target.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * target.localRotation;
		}
		else
		{
			mTrans.localRotation = Quaternion.Euler(0f, -0.5f * delta.x * speed, 0f) * mTrans.localRotation;
		}
	}
}

public class Tutorial5 : MonoBehaviour {

	public void SetDurationToCurrentProgress () {
		UITweener[] tws = GetComponentsInChildren<UITweener>();
		

		 foreach (UITweener tw in tws) {
			 // UIProgressBar.current is read here, so this only works from a progress bar's change
			 // callback. Value 0 gives 2 s, 0.5 gives 1.25 s and 1 gives 0.5 s.
			 tw.duration = Mathf.Lerp(2, 0.5f, UIProgressBar.current.value);
		 }
		
	}
}

/// <summary>
/// Change the progress bar's size based on selection.
/// </summary>

[AddComponentMenu("NGUI/Examples/Slider Colors")]
public class UISliderColors : MonoBehaviour
{
	/// <summary>
	/// Object that will have its alpha adjusted by the scroll bar's position.
	/// </summary>

	public UISprite sprite;

	/// <summary>
	/// Progress bar that will have its thickness adjusted.
	/// </summary>

	UIProgressBar mBar;

	/// <summary>
	/// Widget we're using to display the filled state.
	/// </summary>

	UIBasicSprite mSprite;

	/// <summary>
	/// Colors we'll be lerping between, from left to right.
	/// </summary>

	public Color[] colors = new Color[] { Color.red, Color.yellow, Color.green };

	void Start ()
	{
		mBar = GetComponent<UIProgressBar>();
		mSprite = GetComponent<UIBasicSprite>();
		// Running Update once sets the colour before the first frame draws.
		Update();
	}

	void Update ()
	{
		if (sprite == null || colors.Length == 0) return;
		// The 0..1 value is spread across the colour segments. With three colours, 0.75 becomes
		// 1.5, which is index 1, halfway from yellow to green.
		float val = (mBar != null) ? mBar.value : mSprite.fillAmount;
		val *= colors.Length - 1;
		int index = Mathf.FloorToInt(val);

		Color c = colors[0];

		// A negative index keeps colors[0]. A value of exactly 1 lands on the last index and uses
		// that colour unblended.
		if (index >= 0)
		{
			if (index + 1 < colors.Length)
			{
				float lerp = val - index;
				c = Color.Lerp(colors[index], colors[index + 1], lerp);
			}
			else if (index < colors.Length)
			{
				c = colors[index];
			}
			else
			{
				c = colors[colors.Length - 1];
			}
		}
		// The sprite's own alpha is kept, so only the hue follows the bar.
		c.a = sprite.color.a;
		sprite.color = c;
	}
}

/// <summary>
/// Example script showing how to automatically yaw an object based on its relative position to a specific point.
/// </summary>

[AddComponentMenu("NGUI/Examples/Window Auto-Yaw")]
public class WindowAutoYaw : MonoBehaviour
{
	/// <summary>
	/// The order of which this object would fall when anchors are updated. Set to a negative value to have it updated first.
	/// </summary>

	public int updateOrder = 0;

	/// <summary>
	/// Camera that will be used as a reference point for auto-yawing.
	/// </summary>

	public Camera uiCamera;

	/// <summary>
	/// Yaw amount in degrees.
	/// </summary>

	public float yawAmount = 20f;

	Transform mTrans;

	/// <summary>
	/// Rotation is reset so a disabled window is not left tilted. mTrans is always set because
	/// OnEnable runs first.
	/// </summary>
	void OnDisable () { mTrans.localRotation = Quaternion.identity; }

	void OnEnable ()
	{
		if (uiCamera == null) uiCamera = NGUITools.FindCameraForLayer(gameObject.layer);
		mTrans = transform;
	}

	void Update ()
	{
		if (uiCamera != null)
		{
			Vector3 pos = uiCamera.WorldToViewportPoint(mTrans.position);
			// Viewport x runs from 0 to 1 and is mapped to -1..1. The left edge gives -yawAmount,
			// the centre 0 and the right edge +yawAmount.
			mTrans.localRotation = Quaternion.Euler(0f, (pos.x * 2f - 1f) * yawAmount, 0f);
		}
	}
}
