// The player's part of the start: settings, the scene list, the first scene, frames and the commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class GameStart : IDisposable
{
	public GameServer.LocalGameServer Server;

	/// <summary>Starts the game; with no server url, on the server stand-in started here (withServer false: offline).</summary>
	public static GameStart Begin(string dataDir, int seed, string serverUrl, bool withServer = true)
	{
		GameStart start = new GameStart();
		if (serverUrl == null && withServer)
		{
			start.Server = new GameServer.LocalGameServer();
			serverUrl = start.Server.Start();
		}
		Environment.SetEnvironmentVariable(ServerSetup.AddressVariable, serverUrl ?? "");
		Player.Reset();
		Player.DataPath = Path.GetFullPath(dataDir ?? "data");
		Directory.CreateDirectory(Player.DataPath);
		UnityEngine.Random.InitState(seed);
		SceneList.Register();
		Player.LoadScene(0);
		Player.Step();
		return start;
	}

	public void Dispose()
	{
		Player.Quit();
		if (Server != null)
		{
			Server.Dispose();
		}
	}

	/// <summary>Runs one command line; false on quit.</summary>
	public bool Command(string line, TextWriter output)
	{
		string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		string rest = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
			case "quit":
				return false;
			case "wait":
				Player.Run(float.Parse(rest, System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "show":
				foreach (string shown in Show())
				{
					output.WriteLine(shown);
				}
				break;
			case "tap":
				GameObject go = Find(rest);
				if (go == null)
				{
					output.WriteLine("no active object at " + rest);
					break;
				}
				Tap(go);
				break;
			case "key":
				foreach (string key in rest.Split('+'))
				{
					Player.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), key, true));
				}
				Player.Step();
				break;
			case "gui":
				GUI.Press(rest);
				Player.Step();
				break;
			case "type":
				int split = rest.IndexOf(' ');
				GUI.Type(split < 0 ? rest : rest.Substring(0, split), split < 0 ? "" : rest.Substring(split + 1));
				Player.Step();
				break;
			default:
				output.WriteLine("unknown command: " + words[0]);
				break;
		}
		// The game may have quit itself (Application.Quit).
		return !Player.QuitRequested;
	}

	/// <summary>A press and release: the engine's mouse messages where the object takes them, else the UI library's click.</summary>
	public static void Tap(GameObject go)
	{
		const System.Reflection.BindingFlags all = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
		Player.StartPending();
		if (go.GetComponents<MonoBehaviour>().Any(s => s.GetType().GetMethod("OnMouseDown", all) != null || s.GetType().GetMethod("OnMouseUp", all) != null))
		{
			Player.Tap(go);
		}
		else
		{
			UICamera.Tap(go);
			Player.Step();
		}
	}

	public static string PathOf(GameObject go)
	{
		string path = go.name;
		for (Transform t = go.transform.parent; t != null; t = t.parent)
		{
			path = t.name + "/" + path;
		}
		return path;
	}

	/// <summary>The active object at the path; PATH#N is the Nth (from 0) of the objects at that path.</summary>
	public static GameObject Find(string path)
	{
		int hash = path.LastIndexOf('#');
		int index = 0;
		if (hash > 0 && int.TryParse(path.Substring(hash + 1), out index))
		{
			path = path.Substring(0, hash);
		}
		return Player.SceneObjects.Where(o => o.activeInHierarchy && PathOf(o) == path).ElementAtOrDefault(index);
	}

	/// <summary>The active objects that carry a widget or a game script, then what the last OnGUI drew.</summary>
	public static IEnumerable<string> Show()
	{
		foreach (GameObject go in Player.SceneObjects)
		{
			if (!go.activeInHierarchy)
			{
				continue;
			}
			MonoBehaviour[] scripts = go.GetComponents<MonoBehaviour>();
			if (scripts.Length == 0)
			{
				continue;
			}
			string line = PathOf(go) + " [" + string.Join(",", scripts.Select(s => s.GetType().Name)) + "]";
			UILabel label = go.GetComponent<UILabel>();
			if (label != null)
			{
				line += " text=\"" + label.text + "\"";
			}
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
			{
				line += " sprite=" + sprite.spriteName;
			}
			UIButton button = go.GetComponent<UIButton>();
			if (button != null)
			{
				line += button.isEnabled ? " enabled" : " disabled";
			}
			yield return line;
		}
		foreach (string drawn in GUI.LastDrawn)
		{
			yield return "gui " + drawn;
		}
	}
}
