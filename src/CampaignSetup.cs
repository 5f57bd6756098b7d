/*
 * Builds the static table of campaign configurations once, in the static constructor, and exposes
 * it through Campaigns. The campaigns form a chain: each one after FirstCampaign lists the
 * previous one in Requirements. So FirstCampaign is the only entry with no prerequisites and the
 * only one that can qualify as unlocked by default. After building the table, the constructor
 * stamps each level with the key of the campaign that holds it. GetUnlockedByDefaultCampaigns
 * filters the table through CampaignConfig.IsUnlockedByDefault.
 */
using UnityEngine;
using System.Collections.Generic;

public static class CampaignSetup
{
	static CampaignSetup()
	{
        // Each Levels list starts empty as written, so the loop below has no levels to stamp from
        // these entries; CampaignConfig.GetCampaign hands out these same config objects.
        Campaigns = new DictionaryFixed<Campaign, CampaignConfig>()
        {
            {
                Campaign.FirstCampaign, new CampaignConfig() {
                    Campaign = Campaign.FirstCampaign,
                    MusicTrack = new List<MusicTrackKind>() { MusicTrackKind.InGame },
                    Requirements = new List<Campaign>(),
                    OutroScene = "HumanFinishComix",
                    Levels = new List<LevelConfig>(),
                }
            },
            {
                Campaign.SecondCampaign, new CampaignConfig() {
                    Campaign = Campaign.SecondCampaign,
                    MusicTrack = new List<MusicTrackKind>() { MusicTrackKind.InGame },
                    Requirements = new List<Campaign>(){Campaign.FirstCampaign},
                    OutroScene = "HumanFinishComix",
                    Levels = new List<LevelConfig>(),
                }
            },
            {
                Campaign.ThirdCampaign, new CampaignConfig() {
                    Campaign = Campaign.ThirdCampaign,
                    MusicTrack = new List<MusicTrackKind>() { MusicTrackKind.InGame },
                    Requirements = new List<Campaign>(){Campaign.SecondCampaign},
                    OutroScene = "HumanFinishComix",
                    Levels = new List<LevelConfig>(),
                }
            },
            {
                Campaign.FourthCampaign, new CampaignConfig() {
                    Campaign = Campaign.FourthCampaign,
                    MusicTrack = new List<MusicTrackKind>() { MusicTrackKind.InGame },
                    Requirements = new List<Campaign>(){Campaign.ThirdCampaign},
                    OutroScene = "HumanFinishComix",
                    Levels = new List<LevelConfig>(),
                }
            },
            {
                Campaign.Update, new CampaignConfig() {
                    Campaign = Campaign.Update,
                    MusicTrack = new List<MusicTrackKind>() { MusicTrackKind.InGame },
                    Requirements = new List<Campaign>(){Campaign.FourthCampaign},
                    OutroScene = "HumanFinishComix",
                    Levels = new List<LevelConfig>(),
                } 
            },
        };

		// Writes the owning campaign onto each LevelConfig so a level can be traced back to its
		// campaign; a null Levels list only produces a warning.
		foreach(var campaign in Campaigns)
		{
			if (campaign.Value.Levels != null)
			{
				foreach(var level in campaign.Value.Levels)
				{
					level.Campaign = campaign.Key;
				}
			}
			else
				Debug.LogWarning("No levels in campaign: "+campaign.Key);
		}
	}
	static public int maxLevelsPerCampaign = 25;
	static public DictionaryFixed<Campaign, CampaignConfig> Campaigns;


    /// <summary>
    /// Builds a new list on every call, in the table's enumeration order. Given the requirement
    /// chain above, at most FirstCampaign is returned, and only if GlobalSetup.AllowedCampaigns
    /// contains it and its level requirements fit.
    /// </summary>
    static public List<CampaignConfig> GetUnlockedByDefaultCampaigns()
    {
        var result = new List<CampaignConfig>();
        foreach (CampaignConfig campaignConfig in Campaigns.Values)
        {
            if (campaignConfig.IsUnlockedByDefault())
            {
                result.Add(campaignConfig);
            }
        }
        return result;
    }
}
