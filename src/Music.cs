using UnityEngine;

/// <summary>
/// Background music: which track plays. Nothing is heard here; the track is kept as data.
/// </summary>
public static class Music
{
	private static MusicTrackKind? current;

	/// <summary>
	/// Asking for the track that already plays keeps it going; another track replaces it, faded
	/// in unless fade is false. With the music off the track is only kept, to start once it is on.
	/// </summary>
	public static void Play(MusicTrackKind track, bool fade = true)
	{
		if (current == track)
		{
			return;
		}
		current = track;
		Debug.Log(SoundUtils.IsMusicMuted() ? "Music off: " + track + " not started" : "Music: " + track + (fade ? " (fade in)" : string.Empty));
	}

	/// <summary>
	/// The music switch: off stops the current track, on resumes it.
	/// </summary>
	public static void Switched()
	{
		if (current != null)
		{
			Debug.Log((SoundUtils.IsMusicMuted() ? "Music stopped: " : "Music resumed: ") + current);
		}
	}
}
