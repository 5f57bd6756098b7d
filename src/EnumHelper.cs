/// <summary>
/// Steps through the campaigns in their declared order; holds the character of each race.
/// </summary>
public static class EnumHelper
{
	/// <summary>
	/// The character of each race; a race without one gets MonsterKind.None.
	/// </summary>
	public static System.Collections.Generic.Dictionary<Race, MonsterKind> RaceMonsterKinds = new System.Collections.Generic.Dictionary<Race, MonsterKind>();

	/// <summary>
	/// The first campaign's previous one is None.
	/// </summary>
	public static Campaign GetPrevCampaign(Campaign campaign)
	{
		return campaign > Campaign.None ? campaign - 1 : Campaign.None;
	}

	/// <summary>
	/// Stops at VI, the limit after the last campaign.
	/// </summary>
	public static Campaign GetNextCampaign(Campaign campaign)
	{
		return campaign < Campaign.VI ? campaign + 1 : Campaign.VI;
	}

	/// <summary>
	/// The campaign's number, counting the first one as 1.
	/// </summary>
	public static int CampaignToInt(Campaign campaign)
	{
		return (int)campaign - (int)Campaign.None;
	}
}
