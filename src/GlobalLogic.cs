using UnityEngine;

/// <summary>
/// Game state outside a level: pause, game kind, boosters given for one level only, cheats.
/// </summary>
public static class GlobalLogic
{
	private static bool paused;

	/// <summary>
	/// Boosters granted for the next level only; they are dropped back in the menu.
	/// </summary>
	private static readonly DictionaryFixed<SpellKind, int> tempBoosters = new DictionaryFixed<SpellKind, int>();

	/// <summary>
	/// A paused game stops its level clock and input; the UI goes on.
	/// </summary>
	public static void Pause()
	{
		paused = true;
	}

	public static void Unpause()
	{
		paused = false;
	}

	public static bool IsPaused()
	{
		return paused;
	}

	/// <summary>
	/// A scene starts unpaused, whatever the scene before it left.
	/// </summary>
	public static void ResetPause()
	{
		Unpause();
	}

	/// <summary>
	/// The menu leads to the campaigns.
	/// </summary>
	public static void CheckGameKind()
	{
		The.gameKind = GameKind.Campaign;
	}

	/// <summary>
	/// The boosters the player owns (kept in the progress save) and those granted for this level.
	/// </summary>
	public static int GetBoosterCount(SpellKind kind)
	{
		int temp;
		tempBoosters.TryGetValue(kind, out temp);
		return GetOwnedBoosters(kind) + temp;
	}

	/// <summary>
	/// A negative count uses the boosters granted for this level first.
	/// </summary>
	public static void AddBoosterCount(SpellKind kind, int count)
	{
		int temp;
		tempBoosters.TryGetValue(kind, out temp);
		if (count < 0 && temp > 0)
		{
			int used = Mathf.Min(temp, -count);
			tempBoosters[kind] = temp - used;
			count += used;
		}
		Saves.CheckProgress();
		The.progress.Boosters[kind] = Mathf.Max(0, GetOwnedBoosters(kind) + count);
		Saves.SaveProgress();
	}

	private static int GetOwnedBoosters(SpellKind kind)
	{
		pint owned;
		return The.progress != null && The.progress.Boosters.TryGetValue(kind, out owned) && owned != null ? (int)owned : 0;
	}

	public static void ClearTempBoosters()
	{
		tempBoosters.Clear();
	}

	/// <summary>
	/// Debug keys, with cheats on only: F10 toggles the bot, F11 the FPS counter.
	/// </summary>
	public static void Cheats()
	{
		if (!GlobalSetup.cheats)
		{
			return;
		}
		if (Utils.GetKeyDown(KeyCode.F10))
		{
			GlobalSetup.bot = !GlobalSetup.bot;
			Debug.Log("Bot: " + GlobalSetup.bot);
		}
		if (Utils.GetKeyDown(KeyCode.F11))
		{
			GlobalSetup.showFps = !GlobalSetup.showFps;
		}
	}

	/// <summary>
	/// Called when the server has gifts or bonuses for the player. The gift and bonus popups are
	/// not part of this build yet, so this only logs.
	/// </summary>
	public static void ShowGiftsAndBonusesPopup()
	{
		Debug.Log("Gifts and bonuses received; no gift popups in this build");
	}
}
