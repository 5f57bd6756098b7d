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
		pending = null;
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

	public static void LoadMap()
	{
		LoadScene(Scenes.Map, null, CoroutineHost.Instance);
	}

	/// <summary>
	/// The next level to play (the first open one not won yet), through its start popup.
	/// </summary>
	public static void LoadNextUnlockedLevel()
	{
		CampaignLevelIndex next = ProgressLogic.GetMaxUnlockedLevelAndCampaign();
		if (next == null)
		{
			Debug.LogError("No unlocked level found");
			return;
		}
		GuiBase.ShowDifficultySelectorOrLoadLevel(CampaignConfig.GetCampaign(next.campaign).GetLevelByIndex(next.levelIndex));
	}

	/// <summary>
	/// The level scene, playing the given level.
	/// </summary>
	public static void LoadLevel(LevelConfig level)
	{
		The.level = level;
		LoadScene(Scenes.Game, null, CoroutineHost.Instance);
	}

	public static void Replay()
	{
		LoadLevelIfLives(The.level);
	}

	/// <summary>
	/// Without a life left, the lives popup instead of the level.
	/// </summary>
	private static void LoadLevelIfLives(LevelConfig level)
	{
		if (Wealth.IsLivesOk())
		{
			LoadLevel(level);
		}
		else
		{
			GuiBase.ShowLifeAndVipPopup(null);
		}
	}

	/// <summary>
	/// The level after this one in its campaign; after the last one the game is completed.
	/// </summary>
	public static void NextLevel()
	{
		LevelConfig next = null;
		foreach (LevelConfig level in LevelConfig.LoadAll())
		{
			if (level.Campaign == The.level.Campaign && level.Index > The.level.Index && (next == null || level.Index < next.Index))
			{
				next = level;
			}
		}
		if (next == null)
		{
			CompletedGamePopup.ShowPopup(QuitGame);
			return;
		}
		LoadLevelIfLives(next);
	}

	/// <summary>
	/// Leaves the level for the world map.
	/// </summary>
	public static void QuitGame()
	{
		LoadMap();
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
