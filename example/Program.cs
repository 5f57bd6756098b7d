// The start: does the engine player's part (the scene list, the frames, the player's input) and no more.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		string data = null, server = null, scene = null;
		int seed = 0;
		for (int i = 0; i + 1 < args.Length; i++)
		{
			if (args[i] == "--data") data = args[++i];
			else if (args[i] == "--seed")
			{
				if (!int.TryParse(args[++i], out seed)) Console.WriteLine("--seed N: not a number: " + args[i]);
			}
			else if (args[i] == "--server") server = args[++i];
			else if (args[i] == "--scene") scene = args[++i];
		}
		using (GameStart start = GameStart.Begin(data, seed, server, scene))
		{
			if (start.Server != null)
			{
				// Another start joins this one's server stand-in with --server.
				Console.WriteLine("server " + Environment.GetEnvironmentVariable(ServerSetup.AddressVariable).TrimEnd('/'));
			}
			string line;
			while ((line = Console.ReadLine()) != null)
			{
				if (!start.Command(line, Console.Out))
				{
					break;
				}
			}
		}
		return 0;
	}
}
