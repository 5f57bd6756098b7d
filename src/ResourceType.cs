/// <summary>
/// Which counter a resource listener shows.
/// </summary>
public enum ResourceType
{
	Gold,
	Ruby,
	Life,
	PremiumAccount,
	Gift,
	Friends,
	Star,
}
