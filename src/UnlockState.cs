/// <summary>
/// Whether a campaign can be played, and if not, why.
/// </summary>
public enum UnlockState
{
	Unlocked,
	PreviousNotCompleted,
	RequirementsNotMet,
}
