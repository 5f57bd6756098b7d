using System;
using System.Text;
using UnityEngine;

/// <summary>
/// Platform, input and string helpers.
/// </summary>
public static class Utils
{
	/// <summary>
	/// The key went down this frame with exactly these modifiers held: F6 alone does not fire
	/// with Ctrl held, and Alt+Return is (Return, false, true).
	/// </summary>
	public static bool GetKeyDown(KeyCode key, bool ctrl = false, bool alt = false, bool shift = false)
	{
		if (!Input.GetKeyDown(key))
		{
			return false;
		}
		bool ctrlHeld = Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl);
		bool altHeld = Input.GetKey(KeyCode.LeftAlt) || Input.GetKey(KeyCode.RightAlt);
		bool shiftHeld = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
		return ctrl == ctrlHeld && alt == altHeld && shift == shiftHeld;
	}

	/// <summary>
	/// Escape on desktops; the engine maps the phone's back button to it too.
	/// </summary>
	public static bool BackButtonWasPressed()
	{
		return Input.GetKeyDown(KeyCode.Escape);
	}

	public static void ToggleFullscreen()
	{
		Screen.fullScreen = !Screen.fullScreen;
	}

	public static bool IsFullscreen()
	{
		return Screen.fullScreen;
	}

	public static void OpenURL(string url)
	{
		Application.OpenURL(url);
	}

	/// <summary>
	/// An argument of the web page that hosts a web player; a desktop player has none.
	/// </summary>
	public static string GetWebArgument(string name)
	{
		return null;
	}

	public static string GetDeviceName()
	{
		return SystemInfo.deviceName;
	}

	public static RuntimePlatform GetPlatform()
	{
		return Application.platform;
	}

	/// <summary>
	/// The element at index; out of range, clamp true takes the nearest end, false wraps around.
	/// </summary>
	public static T GetArrayElement<T>(T[] array, int index, bool clamp)
	{
		if (array == null || array.Length == 0)
		{
			return default(T);
		}
		if (clamp)
		{
			return array[Mathf.Clamp(index, 0, array.Length - 1)];
		}
		return array[((index % array.Length) + array.Length) % array.Length];
	}

	public static void AppendLine(StringBuilder sb, string s)
	{
		sb.Append(s);
		sb.Append('\n');
	}

	public static void AppendSemicolon(StringBuilder sb, string s)
	{
		sb.Append(s);
		sb.Append(';');
	}

	public static string DecodeEncodedNonAsciiCharacters(string s)
	{
		return Boomlagoon.JSON.Utils.DecodeEncodedNonAsciiCharacters(s);
	}

	public static string EncodeNonAsciiCharacters(string s)
	{
		return Boomlagoon.JSON.Utils.EncodeNonAsciiCharacters(s);
	}

	/// <summary>
	/// Two digits at least: 5 gives "05".
	/// </summary>
	public static string Format00(int value)
	{
		return value.ToString("00");
	}
}
