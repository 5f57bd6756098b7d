// The player's part of the start: settings, the scene list, the first scene, frames and the commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;

public class GameStart : IDisposable
{
	public GameServer.LocalGameServer Server;

	/// <summary>Starts the game at the first scene, or at the registered scene NAME; with no server url, on the server stand-in started here ("": offline).</summary>
	public static GameStart Begin(string dataDir, int seed, string serverUrl, string scene = null)
	{
		GameStart start = new GameStart();
		if (serverUrl == null)
		{
			start.Server = new GameServer.LocalGameServer();
			serverUrl = start.Server.Start();
		}
		Environment.SetEnvironmentVariable(ServerSetup.AddressVariable, serverUrl ?? "");
		Player.Reset();
		// A start makes the game's payment service and the campaigns' level lists (filled once a session) anew, and shows the
		// invite benefits again, as a process's first start does, whatever an earlier start in it left.
		The.paymentService = null;
		InviteFriendsSimplePopup.shownBenefits = false;
		AllLevels.levelsFilled = false;
		foreach (CampaignConfig config in CampaignSetup.Campaigns.Values)
		{
			config.Levels.Clear();
		}
		Player.DataPath = Path.GetFullPath(dataDir ?? "data");
		Directory.CreateDirectory(Player.DataPath);
		UnityEngine.Random.InitState(seed);
		SceneList.Register();
		if (scene == null)
		{
			Player.LoadScene(0);
		}
		else
		{
			Player.LoadScene(scene);
		}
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
				float seconds;
				if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				{
					output.WriteLine("wait SECONDS: not a number: " + rest);
					break;
				}
				Player.Run(seconds);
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
			case "drag":
				string[] move = rest.Split(' ');
				float dx = 0, dy = 0;
				GameObject dragged = move.Length < 3 || !float.TryParse(move[move.Length - 2], NumberStyles.Float, CultureInfo.InvariantCulture, out dx) || !float.TryParse(move[move.Length - 1], NumberStyles.Float, CultureInfo.InvariantCulture, out dy) ? null : Find(string.Join(" ", move.Take(move.Length - 2)));
				if (dragged == null)
				{
					output.WriteLine("drag PATH DX DY: no active object at " + rest);
					break;
				}
				Drag(dragged, new Vector3(dx, dy, 0));
				break;
			case "key":
				string[] names = rest.Split('+');
				List<KeyCode> held = new List<KeyCode>();
				foreach (string key in names)
				{
					KeyCode code;
					if (!Enum.TryParse(key, true, out code))
					{
						output.WriteLine("key NAME: not a KeyCode: " + key);
						break;
					}
					held.Add(code);
				}
				if (held.Count == names.Length)
				{
					held.ForEach(Player.PressKey);
					Player.Step();
				}
				break;
			case "gui":
			case "rgui":
				GUI.Press(rest, words[0] == "rgui" ? 1 : 0);
				Player.Step();
				break;
			case "type":
				if (!Type(rest))
				{
					output.WriteLine("no text field at " + rest);
				}
				break;
			default:
				output.WriteLine("unknown command: " + words[0]);
				break;
		}
		// The game may have quit itself (Application.Quit).
		return !Player.QuitRequested;
	}

	static bool TakesMouse(GameObject go)
	{
		const System.Reflection.BindingFlags all = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
		return go.GetComponents<MonoBehaviour>().Any(s => s.GetType().GetMethod("OnMouseDown", all) != null || s.GetType().GetMethod("OnMouseUp", all) != null);
	}

	/// <summary>A press and release: the engine's mouse messages where the object takes them, else the UI library's click.</summary>
	public static void Tap(GameObject go)
	{
		Player.StartPending();
		if (TakesMouse(go))
		{
			Player.Tap(go);
		}
		else
		{
			UICamera.Tap(go);
			Player.Step();
		}
	}

	/// <summary>A press, a move of the pointer by delta (screen pixels, y up) and a release: the engine's mouse messages where
	/// the object takes them, else the UI library's drag too; the pointer stays where the move ended.</summary>
	public static void Drag(GameObject go, Vector3 delta)
	{
		Player.StartPending();
		if (!TakesMouse(go))
		{
			UICamera.Drag(go, delta);
		}
		Player.Drag(go, delta);
	}

	/// <summary>Fills the UI library's text field at the longest object path that starts the line, else the IMGUI field
	/// after the longest caption that the last OnGUI drew and that starts the line; the rest of the line is the text.</summary>
	public static bool Type(string line)
	{
		Func<string, bool> starts = c => c.Length > 0 && (line == c || line.StartsWith(c + " ", StringComparison.Ordinal));
		Func<string, string> after = c => line.Length > c.Length ? line.Substring(c.Length + 1) : "";
		UIInput input = Player.SceneObjects.Where(o => o.activeInHierarchy && o.GetComponent<UIInput>() != null && starts(PathOf(o))).Select(o => o.GetComponent<UIInput>()).OrderByDescending(i => PathOf(i.gameObject).Length).FirstOrDefault();
		string caption = GUI.LastCaptions.Where(starts).OrderByDescending(c => c.Length).FirstOrDefault();
		if (input != null)
		{
			input.value = after(PathOf(input.gameObject));
		}
		else if (caption != null)
		{
			GUI.Type(caption, after(caption));
		}
		else
		{
			return false;
		}
		Player.Step();
		return true;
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

	/// <summary>The active objects that carry a widget or a game script (a repeated path with its #N, as tap takes it), then what the last OnGUI drew.
	/// An object that takes the mouse tells where it is on the screen, in the pixels that drag takes.</summary>
	public static IEnumerable<string> Show()
	{
		Dictionary<string, int> seen = new Dictionary<string, int>();
		foreach (GameObject go in Player.SceneObjects)
		{
			if (!go.activeInHierarchy)
			{
				continue;
			}
			string path = PathOf(go);
			int repeat;
			seen.TryGetValue(path, out repeat);
			seen[path] = repeat + 1;
			MonoBehaviour[] scripts = go.GetComponents<MonoBehaviour>();
			if (scripts.Length == 0)
			{
				continue;
			}
			string line = path + (repeat > 0 ? "#" + repeat : "") + " [" + string.Join(",", scripts.Select(s => s.GetType().Name)) + "]";
			UILabel label = go.GetComponent<UILabel>();
			if (label != null)
			{
				line += " text=\"" + label.text + "\"";
			}
			UIInput input = go.GetComponent<UIInput>();
			if (input != null)
			{
				line += " text=\"" + input.value + "\"";
			}
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName))
			{
				line += " sprite=" + sprite.spriteName;
			}
			UITexture texture = go.GetComponent<UITexture>();
			if (texture != null && texture.mainTexture != null)
			{
				line += " texture=" + texture.mainTexture.name;
			}
			UIWidget widget = go.GetComponent<UIWidget>();
			if (widget != null && widget.color.r + widget.color.g + widget.color.b + widget.color.a < 4f)
			{
				line += string.Format(CultureInfo.InvariantCulture, " color=({0:0.##},{1:0.##},{2:0.##},{3:0.##})", widget.color.r, widget.color.g, widget.color.b, widget.color.a);
			}
			UIProgressBar bar = go.GetComponent<UIProgressBar>();
			if (bar != null)
			{
				line += " value=" + bar.value.ToString("0.##", CultureInfo.InvariantCulture);
			}
			Vector3 angles = go.transform.localEulerAngles;
			string rotation = string.Format(CultureInfo.InvariantCulture, "({0:0.#},{1:0.#},{2:0.#})", angles.x % 360f, angles.y % 360f, angles.z % 360f).Replace("360", "0");
			if (rotation != "(0,0,0)")
			{
				line += " rotation=" + rotation;
			}
			Vector3 size = go.transform.localScale;
			string scale = string.Format(CultureInfo.InvariantCulture, "({0:G3},{1:G3},{2:G3})", size.x, size.y, size.z);
			if (scale != "(1,1,1)")
			{
				line += " scale=" + scale;
			}
			if (TakesMouse(go))
			{
				Vector3 at = Player.ScreenPositionOf(go);
				line += string.Format(CultureInfo.InvariantCulture, " at=({0:0},{1:0})", at.x, at.y);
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
