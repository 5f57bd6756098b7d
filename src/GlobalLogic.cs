using UnityEngine;

/// <summary>
/// Game state outside a level: pause, game kind, boosters, cheats.
/// </summary>
public static class GlobalLogic
{
	private static bool paused;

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
	/// The boosters the player owns, kept in the progress save.
	/// </summary>
	public static int GetBoosterCount(SpellKind kind)
	{
		pint owned;
		return The.progress != null && The.progress.Boosters.TryGetValue(kind, out owned) && owned != null ? (int)owned : 0;
	}

	public static void AddBoosterCount(SpellKind kind, int count)
	{
		Saves.CheckProgress();
		The.progress.Boosters[kind] = Mathf.Max(0, GetBoosterCount(kind) + count);
		Saves.SaveProgress();
	}

	/// <summary>
	/// A bought pack of boosters joins the owned ones.
	/// </summary>
	public static void BuyBooster(SpellKind kind, int count)
	{
		AddBoosterCount(kind, count);
	}

	/// <summary>
	/// Called as the menu opens. No code grants boosters for one level only, so there are none
	/// to drop.
	/// </summary>
	public static void ClearTempBoosters()
	{
	}

	/// <summary>
	/// The cheat hook that the menu and the campaign screen run every frame. It holds no
	/// cheat of its own here: F6 (save the progress) is each caller's, the map's with cheats on only.
	/// </summary>
	public static void Cheats()
	{
	}

	/// <summary>
	/// Called when the server has gifts or bonuses for the player: the gifts are shown one by one.
	/// </summary>
	public static void ShowGiftsAndBonusesPopup()
	{
		Friends.ShowGifts();
		ShowBonuses();
	}

	/// <summary>
	/// Each waiting bonus is shown once, after the popups already shown: the daily one as the
	/// calendar, the others as the notice of their reward.
	/// </summary>
	private static void ShowBonuses()
	{
		if (Auth.loginData == null || Auth.loginData.bonuses == null)
		{
			return;
		}
		foreach (BonusResponse bonus in Auth.loginData.bonuses)
		{
			BonusResponse shown = bonus;
			GuiBase.QueuePopup(() => ShowBonusPopup(shown));
		}
		Auth.loginData.bonuses.Clear();
	}

	private static void ShowBonusPopup(BonusResponse bonus)
	{
		if (bonus.bonusType == BonusType.PER_DAY || bonus.bonusType == BonusType.PER_DAY_CHAINED)
		{
			DailyBonusPopup.ShowPopup(bonus);
			return;
		}
		switch (bonus.rewardType)
		{
			case RewardType.RUBIES:
				BonusPopupRuby.ShowPopup(bonus);
				break;
			case RewardType.GOLD:
				BonusPopupGold.ShowPopup(bonus);
				break;
			case RewardType.LIFE:
				BonusPopupLife.ShowPopup(bonus);
				break;
			case RewardType.STARS:
				BonusPopupStars.ShowPopup(bonus);
				break;
			default:
				BonusPopupArtifact.ShowPopup(bonus);
				break;
		}
	}
}
