/// <summary>
/// No requirement: every campaign fits.
/// </summary>
public class LevelRequirementsNone : LevelRequirements
{
	public LevelRequirementsNone()
	{
	}

	public override bool Fits(Campaign campaign)
	{
		return true;
	}
}
