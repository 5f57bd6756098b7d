// Stand-in for the social networks' SDKs (Facebook, Odnoklassniki, Google Play games): sign-in under a local id, the friend list from a JSON file that a setting names, and logged invites, wall posts and leaderboards.
using System;
using System.Collections.Generic;
using System.IO;
using Boomlagoon.JSON;
using UnityEngine;

/// <summary>
/// The friends file is named by the GAME_FRIENDS environment variable (none: no friends). It holds {"name":…, "lastName":…, "photo":…, "friends":[{"uid",
/// "name", "lastName", "photo"}…]} or only the friends array. The local id is the device id; the
/// sign-in belongs to that device (its data folder), as an SDK's session is kept on the device.
/// </summary>
public static class SocialNetwork
{
	public class User
	{
		public string uid;
		public string name;
		public string lastName;
		public string photo;
	}

	public const string FriendsFileVariable = "GAME_FRIENDS";

	/// <summary>The network signed in to (a PartnerKind name), or null.</summary>
	public static string network;
	public static User me;
	public static List<User> friends = new List<User>();
	private static string device;

	/// <summary>Every call the game made, one line each ("signin …", "invite …", "post …", "leaderboard …").</summary>
	public static readonly List<string> log = new List<string>();

	public static bool IsSignedIn
	{
		get { return network != null && device == Application.dataPath; }
	}

	public static void SignIn(string networkName)
	{
		network = networkName;
		device = Application.dataPath;
		me = new User { uid = SystemInfo.deviceUniqueIdentifier, name = "Player" };
		friends = new List<User>();
		string file = Environment.GetEnvironmentVariable(FriendsFileVariable);
		if (!string.IsNullOrEmpty(file) && File.Exists(file))
		{
			string text = File.ReadAllText(file).Trim();
			JSONArray list;
			if (text.StartsWith("["))
			{
				list = JsonObject.Parse("{\"friends\":" + text + "}").GetArray("friends");
			}
			else
			{
				JsonObject root = JsonObject.Parse(text);
				list = root.GetArray("friends");
				me.name = Read(root, "name") ?? me.name;
				me.lastName = Read(root, "lastName");
				me.photo = Read(root, "photo");
			}
			foreach (JSONValue value in list ?? new JSONArray())
			{
				if (value.Obj != null && Read(value.Obj, "uid") != null)
				{
					friends.Add(new User { uid = Read(value.Obj, "uid"), name = Read(value.Obj, "name"), lastName = Read(value.Obj, "lastName"), photo = Read(value.Obj, "photo") });
				}
			}
		}
		Write("signin " + networkName + " as " + me.uid + ", " + friends.Count + " friends");
	}

	public static void Invite(string message)
	{
		Write("invite " + message);
	}

	public static void Post(string title, string message, string image, string link)
	{
		Write("post " + title + " | " + message + " | " + image + " | " + link);
	}

	public static void ShowLeaderboard(string board)
	{
		Write("leaderboard " + board);
	}

	private static string Read(JsonObject o, string key)
	{
		return o.ContainsKey(key) ? o.GetString(key) : null;
	}

	private static void Write(string line)
	{
		log.Add(line);
		Debug.Log("SocialNetwork: " + line);
	}
}
