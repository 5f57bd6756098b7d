// Stand-in for the Unity engine's SystemInfo: the fixed figures of an ordinary PC; the start sets the device id.
namespace UnityEngine
{
	public static class SystemInfo
	{
		// Set by the start before the game reads it.
		public static string deviceUniqueIdentifier = "device-local";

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
