// Stand-in for the Unity engine's plain enums (keys, platforms, languages, log and light types...), with Unity's values.
namespace UnityEngine
{
	/// <summary>
	/// Holds only some of Unity's key codes, at Unity's own numbers; keys missing here have no
	/// name.
	/// </summary>
	public enum KeyCode
	{
		Return = 13, Escape = 27,
		Home = 278, End, PageUp, PageDown,
		F6 = 287, F7, F8, F9,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt
	}

	public enum RuntimePlatform
	{
		OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4,
		LinuxPlayer = 13
	}

	public enum SystemLanguage
	{
		Chinese = 6, Dutch = 9, English = 10, French = 14, German = 15, Japanese = 22, Korean = 23,
		Latvian = 24, Russian = 30, Spanish = 34, Unknown = 42
	}

	public enum LogType
	{
		Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4
	}

	public enum LightType
	{
		Directional = 1, Point = 2
	}

	public enum NetworkReachability
	{
		NotReachable = 0, ReachableViaLocalAreaNetwork = 2
	}

	public enum ThreadPriority
	{
		Low = 0
	}

	public enum TextureWrapMode
	{
		Clamp = 1
	}

	public enum EventType
	{
		MouseUp = 1, Repaint = 7
	}
}
