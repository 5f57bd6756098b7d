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

	public TestGame(bool withServer = true)
	{
		DataDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Start = GameStart.Begin(DataDir, 1, null, withServer);
	}

	/// <summary>Runs frames until the condition holds, at most the given seconds of game time.</summary>
	public bool RunUntil(Func<bool> condition, float seconds = 30f)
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
		Start.Dispose();
		SocialNetwork.SignOut();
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
