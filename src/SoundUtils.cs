using UnityEngine;

/// <summary>
/// Plays sound effects unless muted; keeps the sound and music mute flags in PlayerPrefs.
/// </summary>
public static class SoundUtils
{
	private const string SoundKey = "SoundMuted";
	private const string MusicKey = "MusicMuted";

	public static void PlaySound(AudioClip clip, float volume = 1f)
	{
		if (clip != null && !IsSoundMuted())
		{
			NGUITools.PlaySound(clip);
		}
	}

	public static bool IsSoundMuted()
	{
		return PlayerPrefs.GetInt(SoundKey, 0) == 1;
	}

	public static bool IsMusicMuted()
	{
		return PlayerPrefs.GetInt(MusicKey, 0) == 1;
	}

	public static void ToggleSound()
	{
		PlayerPrefs.SetInt(SoundKey, IsSoundMuted() ? 0 : 1);
		PlayerPrefs.Save();
	}

	public static void ToggleMusic()
	{
		PlayerPrefs.SetInt(MusicKey, IsMusicMuted() ? 0 : 1);
		PlayerPrefs.Save();
		Music.Switched();
	}
}
