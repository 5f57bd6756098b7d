// Stand-in for the Unity engine's SystemInfo: the fixed figures of an ordinary PC, and the device id, which the data folder keeps (DATA/device-id, made at its first read).
using System;
using System.IO;

namespace UnityEngine
{
	public static class SystemInfo
	{
		static string deviceFolder, deviceId;

		// Two data folders are two devices.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (deviceFolder != Player.DataPath)
				{
					string file = Path.Combine(Player.DataPath, "device-id");
					deviceId = File.Exists(file) ? File.ReadAllText(file).Trim() : "";
					if (deviceId == "")
					{
						deviceId = Guid.NewGuid().ToString("N");
						Directory.CreateDirectory(Player.DataPath);
						File.WriteAllText(file, deviceId);
					}
					deviceFolder = Player.DataPath;
				}
				return deviceId;
			}
		}

		public static string processorType { get { return "x86_64 processor"; } }
		public static int processorCount { get { return 4; } }
		public static string deviceName { get { return "local-pc"; } }
		public static string graphicsDeviceName { get { return "Generic graphics adapter"; } }
		public static int graphicsShaderLevel { get { return 50; } }
		// -1: not known, as on desktop players.
		public static int graphicsPixelFillrate { get { return -1; } }
		public static int graphicsMemorySize { get { return 1024; } }
	}
}
