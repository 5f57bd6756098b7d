using System;
using UnityEngine;

/// <summary>
/// Where the game server is. A setting, not a constant: the environment variable GAME_SERVER_URL.
/// Empty means offline.
/// </summary>
public static class ServerSetup
{
	public const string AddressVariable = "GAME_SERVER_URL";

	/// <summary>
	/// The base address, always ending with '/', so a request url ("account/deviceauth") is appended
	/// as it is; empty when no server is set.
	/// </summary>
	public static string LobbyServerAddress
	{
		get
		{
			string address = Environment.GetEnvironmentVariable(AddressVariable);
			if (string.IsNullOrEmpty(address))
			{
				return string.Empty;
			}
			return address.EndsWith("/") ? address : address + "/";
		}
	}

	public static bool IsOffline()
	{
		return string.IsNullOrEmpty(LobbyServerAddress);
	}
}
