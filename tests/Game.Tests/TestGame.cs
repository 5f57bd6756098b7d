// Starts the game as the start does, on a fresh data folder, for one test.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class TestGame : IDisposable
{
	public readonly GameStart Start;
	public readonly string DataDir;

	/// <summary>The editor reads the admin setting once a process, and one process runs every test: all run as an admin, so all modes exist.
	/// They read the English texts, whatever the machine's language.</summary>
	[System.Runtime.CompilerServices.ModuleInitializer]
	internal static void RunAsAdmin()
	{
		ServerLevels.admin = true;
		Player.SystemLanguage = SystemLanguage.English;
	}

	public TestGame(bool withServer = true, string scene = null)
	{
		DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Start = GameStart.Begin(DataDir, 1, withServer ? null : "", scene);
	}

	/// <summary>Runs frames until the condition holds, at most the given seconds of game time.</summary>
	public bool RunUntil(Func<bool> condition, float seconds = 30f)
	{
		return Until(condition, seconds);
	}

	static bool Until(Func<bool> condition, float seconds)
	{
		for (float t = 0; t < seconds; t += Player.FrameTime)
		{
			if (condition())
			{
				return true;
			}
			Player.Step();
		}
		return condition();
	}

	/// <summary>Opens the level as a player does: its start popup's Play, up to the level's mission popup.</summary>
	public static GameLogic OpenLevel(int index)
	{
		OpenStartPopup(index);
		GameStart.Tap(UnityEngine.Object.FindObjectOfType<DifficultySelectorPopup>().PlayButton.gameObject);
		Assert.True(Until(() => Application.loadedLevelName == "Game" && The.gameLogic != null && The.level.Index == index && IngamePopup.PopupsShown(), 10f));
		return The.gameLogic;
	}

	/// <summary>The menu's Play, the map and the level's button, up to its start popup. The earlier levels are won with one star,
	/// and the lives are full.</summary>
	public static void OpenStartPopup(int index)
	{
		Assert.True(Until(() => Find("MainMenuLogic/mainMenuButton/playButton") != null, 15f));
		Saves.LoadSaveOrCreateNew();
		foreach (LevelConfig earlier in LevelConfig.LoadAll().Where(l => l.Campaign == Campaign.FirstCampaign && l.Index < index))
		{
			ProgressLogic.SaveLevelResult(earlier, earlier.GetNeededScoreFor(1));
		}
		Wealth.Add(WealthType.LIVES, RubySetup.MaxLives, TransactionType.LifeRestored);
		GameStart.Tap(Find("MainMenuLogic/mainMenuButton/playButton"));
		Func<LevelButtonNewUnity> button = () => CampaignMapUnity.GetInstance() == null ? null : CampaignMapUnity.GetInstance().GetLevelButtonList().FirstOrDefault(b => b.levelIndex == index);
		Assert.True(Until(() => Application.loadedLevelName == "Map" && button() != null, 10f));
		Player.Run(0.5f);
		GameStart.Tap(button().gameObject);
		Assert.True(Until(() => UnityEngine.Object.FindObjectOfType<DifficultySelectorPopup>() != null, 2f));
		Player.Run(0.5f);
	}

	/// <summary>Runs the start's command lines, which must print nothing.</summary>
	public void Commands(params string[] lines)
	{
		StringWriter output = new StringWriter();
		foreach (string line in lines)
		{
			Start.Command(line, output);
		}
		Assert.Equal("", output.ToString());
	}

	public static GameObject Find(string path)
	{
		return GameStart.Find(path);
	}

	public static string[] Shown()
	{
		return GameStart.Show().ToArray();
	}

	public void Dispose()
	{
		// The game's statics outlive the reset (one process runs every test): a scene change under way ends first.
		RunUntil(() => UnityEngine.Object.FindObjectOfType<PreloadScreen>() == null, 5f);
		Start.Dispose();
		Player.Reset();
		try
		{
			Directory.Delete(DataDir, true);
		}
		catch (IOException)
		{
		}
	}
}
