using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The daily bonus for coming back, kept by the game: a chain of seven days, each with its reward.
/// The player's first login starts the calendar; from then on the first login of each calendar day
/// grants the next day of the chain and shows the calendar. A missed day starts the chain again, and
/// so does the end of the chain.
/// </summary>
public static class DailyBonus
{
	private const string HistoryKey = "BonusHistory";

	public static readonly ChainedBonus bonus = new ChainedBonus("DailyBonus", new List<Reward>
	{
		new Reward(RewardType.RUBIES, 1),
		new Reward(RewardType.RUBIES, 2),
		new Reward(RewardType.RUBIES, 3),
		new Reward(RewardType.RUBIES, 4),
		new Reward(RewardType.RUBIES, 5),
		new Reward(RewardType.RUBIES, 6),
		new Reward(RewardType.RUBIES, 10),
	}, 7);

	/// <summary>
	/// Grants today's reward and queues its popup, once a day; false when nothing was granted (the
	/// calendar starts today, today's reward was taken, or the player is not logged in).
	/// </summary>
	public static bool Check()
	{
		if (Auth.loginData == null)
		{
			return false;
		}
		BonusHistoryHolder holder = BonusHistoryHolder.Deserialize(PlayerPrefs.GetString(HistoryKey, "{}")) ?? new BonusHistoryHolder();
		BonusHistory history = holder.GetHistory(bonus.bonusId);
		DateTime today = DateTime.Now.Date;
		if (history != null && history.lastUsed.Date >= today)
		{
			return false;
		}
		bool granted = history != null;
		if (granted)
		{
			if (history.lastUsed.Date < today.AddDays(-1))
			{
				history.chainedUse = 0;
			}
			// The day that ChainedBonus.Process shows, by its rule.
			int day = history.chainedUse > 0 && history.chainedUse < bonus.days ? history.chainedUse : 0;
			bonus.GetReward(day).Process();
			bonus.Process(holder);
			history = new BonusHistory(DateTime.Now, day + 1);
		}
		holder.AddHistory(bonus.bonusId, history ?? new BonusHistory(DateTime.Now, 0));
		PlayerPrefs.SetString(HistoryKey, holder.Serialize());
		PlayerPrefs.Save();
		return granted;
	}
}
