/// <summary>
/// Holds a campaign and a level index that runs from 1 to maxLevelsPerCampaign, and maps a campaign
/// and index to one global level number. The constructor normalizes an index one step out of range
/// by rolling to the neighbouring campaign, which relies on the enum order of Campaign.
/// </summary>
public class CampaignLevelIndex
{
	public Campaign campaign;

	public int levelIndex;

	public CampaignLevelIndex(Campaign newcampaign, int newlevelIndex)
	{
		campaign = newcampaign;
		levelIndex = newlevelIndex;
		// Index 0 becomes the last level of the previous campaign; if that campaign is None, the
		// index stays 0.
		if (levelIndex == 0 && campaign > Campaign.None)
		{
			campaign = EnumHelper.GetPrevCampaign(campaign);
			if (campaign > Campaign.None)
			{
				levelIndex = CampaignSetup.maxLevelsPerCampaign;
			}
		}
		// One past the last level becomes level 1 of the next campaign, except for VI and later,
		// which keep the overflowing index.
		if (levelIndex > CampaignSetup.maxLevelsPerCampaign && campaign < Campaign.VI)
		{
			campaign = EnumHelper.GetNextCampaign(campaign);
			levelIndex = 1;
		}
	}

	public static int GetLevelNumber(Campaign campaign, int indexInCampaign)
	{
		// If maxLevelsPerCampaign were 10, a campaign mapping to 2 with index 3 would give 13.
		return (EnumHelper.CampaignToInt(campaign) - 1) * CampaignSetup.maxLevelsPerCampaign + indexInCampaign;
	}

	public static int GetLevelNumber(LevelConfig level)
	{
		return (EnumHelper.CampaignToInt(level.Campaign) - 1) * CampaignSetup.maxLevelsPerCampaign + level.Index;
	}

	public override string ToString()
	{
		return campaign + " - #" + levelIndex;
	}

	public static CampaignLevelIndex ConvertLevelConfig(LevelConfig level)
	{
		return new CampaignLevelIndex(level.Campaign, level.Index);
	}

	public static CampaignLevelIndex GetNextLevelConfig(LevelConfig level)
	{
		return new CampaignLevelIndex(level.Campaign, level.Index + 1);
	}
}
