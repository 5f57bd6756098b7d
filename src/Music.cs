using UnityEngine;

/// <summary>
/// Background music: which track plays. Nothing is heard here; the track is kept as data.
/// </summary>
public static class Music
{
	private static MusicTrackKind? current;

	/// <summary>
	/// Asking for the track that already plays keeps it going; another track replaces it, faded
	/// in unless fade is false.
	/// </summary>
	public static void Play(MusicTrackKind track, bool fade = true)
	{
		if (current == track)
		{
			return;
		}
		current = track;
		Debug.Log("Music: " + track + (fade ? " (fade in)" : string.Empty));
	}
}
