/// <summary>
/// Requirement met once the campaign's star total from ProgressLogic reaches or exceeds the stored
/// threshold.
/// </summary>
public class LevelRequirementsStars: LevelRequirements
{
    int stars;

    public LevelRequirementsStars(int stars)
    {
        this.stars = stars;
    }

    public override bool Fits(Campaign campaign)
    {
        return ProgressLogic.GetStarsInCampaign(campaign) >= stars;
    }
}
