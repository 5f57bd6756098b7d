using System.Collections.Generic;

/// <summary>
/// The rules over the saved progress: level results and which levels count as completed.
/// </summary>
public static class ProgressLogic
{
	/// <summary>
	/// The levels whose star 1, 2 or 3 has been animated in this play of the level.
	/// </summary>
	public static HashSet<LevelConfig> gotStar1 = new HashSet<LevelConfig>();
	public static HashSet<LevelConfig> gotStar2 = new HashSet<LevelConfig>();
	public static HashSet<LevelConfig> gotStar3 = new HashSet<LevelConfig>();

	/// <summary>
	/// The best kept score of the level; 0 for a level not won yet.
	/// </summary>
	public static int GetLevelScores(Campaign campaign, int levelIndex)
	{
		Saves.CheckProgress();
		pint best;
		return The.progress.GetCampaignProgress(campaign).LevelScores.TryGetValue(levelIndex, out best) ? (int)best : 0;
	}

	/// <summary>
	/// One star for each of the level's three target scores that the score reaches.
	/// </summary>
	public static int GetStars(LevelConfig level, int score)
	{
		int stars = 0;
		while (stars < 3 && score > 0 && score >= level.GetNeededScoreFor(stars + 1))
		{
			stars++;
		}
		return stars;
	}

	/// <summary>
	/// The stars earned with the level's best score.
	/// </summary>
	public static int GetStars(LevelConfig level)
	{
		return GetStars(level, GetLevelScores(level.Campaign, level.Index));
	}

	/// <summary>
	/// Unlocked when every required campaign is completed, the campaign is allowed, and its level
	/// requirements fit.
	/// </summary>
	public static UnlockState GetCampaignUnlockState(Campaign campaign)
	{
		if (!CampaignSetup.Campaigns.ContainsKey(campaign) || !GlobalSetup.AllowedCampaigns.Contains(campaign))
		{
			return UnlockState.PreviousNotCompleted;
		}
		CampaignConfig config = CampaignConfig.GetCampaign(campaign);
		foreach (Campaign required in config.Requirements)
		{
			if (!IsCampaignCompleted(required))
			{
				return UnlockState.PreviousNotCompleted;
			}
		}
		return config.levelRequirements.Fits(campaign) ? UnlockState.Unlocked : UnlockState.RequirementsNotMet;
	}

	public static bool IsCampaignUnlocked(Campaign campaign)
	{
		return GetCampaignUnlockState(campaign) == UnlockState.Unlocked;
	}

	/// <summary>
	/// A campaign is completed when it has levels and every one of them is won; an empty one never is.
	/// </summary>
	public static bool IsCampaignCompleted(Campaign campaign)
	{
		List<LevelConfig> levels = CampaignConfig.GetCampaign(campaign).Levels;
		return levels.Count > 0 && levels.TrueForAll(level => GetLevelScores(campaign, level.Index) > 0);
	}

	/// <summary>
	/// A level is open in an unlocked campaign when it is won, or when every earlier level of the
	/// campaign is won: the first one is always open.
	/// </summary>
	public static bool IsLevelUnlocked(LevelConfig level)
	{
		if (!IsCampaignUnlocked(level.Campaign))
		{
			return false;
		}
		foreach (LevelConfig other in CampaignConfig.GetCampaign(level.Campaign).Levels)
		{
			if (other.Index < level.Index && GetLevelScores(other.Campaign, other.Index) <= 0)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The last unlocked campaign in the setup's order; FirstCampaign when none is.
	/// </summary>
	public static Campaign GetMaxUnlockedCampaign()
	{
		Campaign result = Campaign.FirstCampaign;
		foreach (Campaign campaign in CampaignSetup.Campaigns.Keys)
		{
			if (campaign > result && IsCampaignUnlocked(campaign))
			{
				result = campaign;
			}
		}
		return result;
	}

	/// <summary>
	/// The next level to play: the first open level not won yet, in the last unlocked campaign that
	/// has levels; when all are won, the last level. Null when no unlocked campaign has levels.
	/// </summary>
	public static CampaignLevelIndex GetMaxUnlockedLevelAndCampaign()
	{
		LevelConfig last = null;
		for (Campaign campaign = GetMaxUnlockedCampaign(); campaign > Campaign.None && last == null; campaign = EnumHelper.GetPrevCampaign(campaign))
		{
			if (!IsCampaignUnlocked(campaign))
			{
				continue;
			}
			List<LevelConfig> levels = new List<LevelConfig>(CampaignConfig.GetCampaign(campaign).Levels);
			levels.Sort((a, b) => a.Index - b.Index);
			foreach (LevelConfig level in levels)
			{
				last = level;
				if (GetLevelScores(campaign, level.Index) <= 0)
				{
					break;
				}
			}
		}
		return last == null ? null : CampaignLevelIndex.ConvertLevelConfig(last);
	}

	public static int GetStarsInCampaign(Campaign campaign)
	{
		int stars = 0;
		foreach (LevelConfig level in CampaignConfig.GetCampaign(campaign).Levels)
		{
			stars += GetStars(level);
		}
		return stars;
	}

	public static int GetTotalStars()
	{
		int stars = 0;
		foreach (Campaign campaign in CampaignSetup.Campaigns.Keys)
		{
			stars += GetStarsInCampaign(campaign);
		}
		return stars;
	}

	/// <summary>
	/// A friend's score from the level status the server sent with the friend's info (0 without
	/// it); for my own info, the best score kept on this device.
	/// </summary>
	public static int GetScore(FriendInfo friend, LevelConfig level)
	{
		CampaignInfo info;
		int score;
		if (friend != null && friend != Friends.GetMyInfo())
		{
			return friend.friendInfoResponse != null && friend.friendInfoResponse.campaigns != null && friend.friendInfoResponse.campaigns.levels.TryGetValue(level.Campaign, out info) && info != null && info.levelScores != null && info.levelScores.TryGetValue(level.Index, out score) ? score : 0;
		}
		return GetLevelScores(level.Campaign, level.Index);
	}

	/// <summary>
	/// Keeps the best score of a won level in The.progress and saves it on this device.
	/// </summary>
	public static void SaveLevelResult(LevelConfig level, int score)
	{
		Saves.CheckProgress();
		var campaign = The.progress.GetCampaignProgress(level.Campaign);
		pint best;
		if (!campaign.LevelScores.TryGetValue(level.Index, out best) || best < score)
		{
			campaign.LevelScores[level.Index] = score;
		}
		Saves.SaveProgress();
		GuiBase.UpdateResourceListeners(ResourceType.Star, "Level result saved");
	}

	/// <summary>
	/// Levels with a best score above 0, over all campaigns; 0 for no progress.
	/// </summary>
	public static int GetTotalCompletedLevelsCount(Progress progress)
	{
		if (progress == null || progress.ProgressByCampaign == null)
		{
			return 0;
		}
		int count = 0;
		foreach (var campaign in progress.ProgressByCampaign.Values)
		{
			if (campaign == null)
			{
				continue;
			}
			foreach (var score in campaign.LevelScores.Values)
			{
				if (score > 0)
				{
					count++;
				}
			}
		}
		return count;
	}

	public static int GetCurrentGold()
	{
		return Wealth.Get(WealthType.GOLD);
	}
}
