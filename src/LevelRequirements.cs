/// <summary>
/// A condition for unlocking a campaign. Subclasses decide Fits; the ruby, friends and artifact
/// parts are off unless a subclass asks for them.
/// </summary>
public abstract class LevelRequirements
{
	public abstract bool Fits(Campaign campaign);

	public virtual bool IsRuby()
	{
		return false;
	}

	public virtual int GetRuby()
	{
		return 0;
	}

	public virtual bool IsFriends()
	{
		return false;
	}

	public virtual int GetFriends()
	{
		return 0;
	}

	public virtual bool IsArtifact()
	{
		return false;
	}

	public virtual ArtifactKind GetArtifact()
	{
		return ArtifactKind.None;
	}
}
