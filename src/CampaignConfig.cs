/*
 * Describes one campaign: its race, prerequisite campaigns, levels, music tracks and outro scene,
 * with linear lookups over Levels by index or by name. GetCampaign reads configs from the
 * CampaignSetup table. When a campaign is missing, it logs an error and returns an empty config so
 * callers can keep working without null checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class CampaignConfig
{
    public Campaign Campaign;
	public Race Race;
	public List<Campaign> Requirements;
	public LevelRequirements levelRequirements = new LevelRequirementsNone();
	public List<LevelConfig> Levels;
	public List<MusicTrackKind> MusicTrack;
	public string OutroScene;

	public qfloat DynamicDifficultyFailInterval = new qfloat();
	public qfloat DynamicDifficultyBonus = new qfloat();

	public string GetLevelName(int index)
	{
		if (Levels == null || Levels.Count == 0)
		{
			Debug.LogWarning("Levels count for campaing: " + Campaign + " = "+Levels.Count);
		}
		// Linear scan by Index; a miss returns the string "None" rather than null.
		foreach(var level in Levels)
		{
			if (level.Index == index)
			{
				return level.Name;
			}
		}
		return "None";
	}
	public int GetLevelIndex(string levelName)
	{
		foreach(var level in Levels)
		{
			if (level.Name == levelName)
			{
				return level.Index;
			}
		}
		// A miss returns 0, the same value a level with Index 0 gives.
		return 0;
	}
	public LevelConfig GetLevelByName(string levelName)
	{
		foreach(var level in Levels)
		{
			if (level.Name == levelName)
			{
				return level;
			}
		}
		return null;
	}
    public bool IsUnlockedByDefault()
    {
        // Requires no prerequisite campaigns, membership in GlobalSetup.AllowedCampaigns and
        // acceptance by the level requirements; Requirements must not be null here.
        return Requirements.Count == 0 && GlobalSetup.AllowedCampaigns.Contains(Campaign) && levelRequirements.Fits(Campaign);
    }
	public LevelConfig GetLevelByIndex(int index, bool assert = true)
	{
		foreach(var level in Levels)
		{
			if (level.Index == index)
			{
				return level;
			}
		}
		// Pass assert as false to probe an index quietly; null is returned either way.
		if (assert)
			Debug.LogError("Index " + index + " not found for campaign " + Campaign + " ( Level count = " + Levels.Count + ")");
		return null;
	}
	public int GetLevelCount()
	{
		return Levels.Count;
	}

	static public CampaignConfig GetCampaign(Campaign campaign)
	{
		// A missing key and a null entry both fall through to the fallback.
		if (CampaignSetup.Campaigns.ContainsKey(campaign) && CampaignSetup.Campaigns[campaign] != null)
			return CampaignSetup.Campaigns[campaign];

		Debug.LogError("Campaigns Setup does not contains campaign: " + campaign);
		// The fallback has empty, non-null lists, so Count calls and loops on it work; Campaign
		// keeps its default value.
		return new CampaignConfig()
		{
			MusicTrack = new List<MusicTrackKind>(),
			Requirements = new List<Campaign>(),
			OutroScene = string.Empty,
			Levels = new List<LevelConfig>(),
		};

	}
}
