using UnityEngine;

/// <summary>
/// A screen shown over scene changes. ScenesLogic calls Begin, loads once the screen is fully
/// shown (LoadStarted), then calls End; LoadFinished follows when it is hidden again.
/// </summary>
public abstract class PreloadScreen : MonoBehaviour
{
	private static PreloadScreen current;

	private static bool shown;

	protected abstract void _StartAnimation();

	protected abstract void _EndAnimation();

	protected abstract void _SetProgress(float progress);

	/// <summary>
	/// The screen covers scene changes, so it outlives them; a scene that brings another copy keeps
	/// the first.
	/// </summary>
	protected virtual void Awake()
	{
		if (current != null && current != this)
		{
			Destroy(gameObject);
			return;
		}
		current = this;
		DontDestroyOnLoad(gameObject);
		NGUITools.SetActive(gameObject, false);
	}

	protected virtual void OnDestroy()
	{
		if (current == this)
		{
			current = null;
		}
	}

	/// <summary>
	/// False when no preload screen exists, so the load may start at once.
	/// </summary>
	public static bool Begin()
	{
		if (current == null)
		{
			return false;
		}
		shown = false;
		NGUITools.SetActive(current.gameObject, true);
		current._StartAnimation();
		return true;
	}

	/// <summary>
	/// True once the screen fully covers the old scene.
	/// </summary>
	public static bool IsShown()
	{
		return shown || current == null;
	}

	public static void SetProgress(float progress)
	{
		if (current != null)
		{
			current._SetProgress(progress);
		}
	}

	public static void End()
	{
		if (current != null)
		{
			current._EndAnimation();
		}
	}

	public static void LoadStarted()
	{
		shown = true;
	}

	public void LoadFinished()
	{
		shown = false;
		NGUITools.SetActive(gameObject, false);
	}
}
