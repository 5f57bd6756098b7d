using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// All scene changes. A load runs on a coroutine, reports its progress, and waits for the
/// preload screen, when there is one, to cover the old scene first.
/// </summary>
public static class ScenesLogic
{
	/// <summary>
	/// What the editor scene opens: null for the editor itself, false for the levels not yet
	/// checked, true for the checked ones.
	/// </summary>
	public static bool? editorLevels;

	private static bool waitingForScreen;

	private static AsyncOperation pending;

	public static void LoadScene(Scenes scene, Action<float> onProgress, MonoBehaviour coroutineHost)
	{
		// A second request while a scene is loading (a double tap on play) is dropped.
		if (waitingForScreen || (pending != null && !pending.isDone))
		{
			Debug.LogWarning("Scene " + scene + " not loaded: another scene is loading");
			return;
		}
		waitingForScreen = true;
		coroutineHost.StartCoroutine(Load(scene, onProgress));
	}

	private static IEnumerator Load(Scenes scene, Action<float> onProgress)
	{
		Debug.Log("Loading scene " + scene);
		if (PreloadScreen.Begin())
		{
			while (!PreloadScreen.IsShown())
			{
				yield return null;
			}
		}
		waitingForScreen = false;
		// Kept in a static, since the scene switch may end this coroutine together with its host.
		pending = Application.LoadLevelAsync(scene.ToString());
		AsyncOperation async = pending;
		while (!async.isDone)
		{
			Report(onProgress, async.progress);
			yield return null;
		}
		Report(onProgress, 1f);
		PreloadScreen.End();
	}

	private static void Report(Action<float> onProgress, float progress)
	{
		PreloadScreen.SetProgress(progress);
		if (onProgress != null)
		{
			onProgress(progress);
		}
	}

	public static void LoadMenu()
	{
		LoadScene(Scenes.Main, null, CoroutineHost.Instance);
	}

	/// <summary>
	/// From the menu's play button: the world map, with the play button's bar as progress.
	/// </summary>
	public static void LoadMapOrGame()
	{
		LoadScene(Scenes.Map, MainMenuUi.SetProgress, CoroutineHost.Instance);
	}

	/// <summary>
	/// The editor is part of desktop builds only.
	/// </summary>
	public static bool CanLoadEditor()
	{
		return Application.isEditor
			|| Application.platform == RuntimePlatform.WindowsPlayer
			|| Application.platform == RuntimePlatform.OSXPlayer
			|| Application.platform == RuntimePlatform.LinuxPlayer;
	}

	public static void LoadEditorButton()
	{
		LoadEditor(null);
	}

	public static void LoadUnCheckedLevelButton()
	{
		LoadEditor(false);
	}

	public static void LoadCheckedLevelButton()
	{
		LoadEditor(true);
	}

	private static void LoadEditor(bool? levels)
	{
		if (!CanLoadEditor())
		{
			Debug.LogWarning("The level editor is not part of this build");
			return;
		}
		editorLevels = levels;
		LoadScene(Scenes.Editor, null, CoroutineHost.Instance);
	}
}
