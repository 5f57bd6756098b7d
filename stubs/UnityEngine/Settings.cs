// Stand-in for the Unity engine's QualitySettings, RenderSettings, Network, NetworkPlayer and Gizmos: plain data, nothing drawn.
namespace UnityEngine
{
	public static class QualitySettings
	{
		static int s_Level = 3;

		public static int vSyncCount = 1;

		public static int GetQualityLevel()
		{
			return s_Level;
		}

		public static void SetQualityLevel(int index, bool applyExpensiveChanges = true)
		{
			s_Level = index;
		}
	}

	public static class RenderSettings
	{
		public static Color ambientLight = new Color(0.2f, 0.2f, 0.2f, 1f);
		public static float fogStartDistance = 0f;
		public static float fogEndDistance = 300f;
	}

	public struct NetworkPlayer
	{
		public string ipAddress { get { return "127.0.0.1"; } }
	}

	public static class Network
	{
		public static NetworkPlayer player { get { return new NetworkPlayer(); } }
	}

	public static class Gizmos
	{
		public static Color color = Color.white;

		public static void DrawWireCube(Vector3 center, Vector3 size)
		{
		}
	}
}
