/// <summary>
/// The five kinds of reward: rubies, gold, a life, stars or an item.
/// </summary>
public enum RewardType
{
	RUBIES,
	GOLD,
	LIFE,
	STARS,
	ITEM,
}
