/// <summary>
/// Five bonus kinds, declared in this order, so their values run 0 to 4.
/// </summary>
public enum BonusType
{
	ONE_TIME,
	PER_DAY,
	PER_DAY_CHAINED,
	REFERRAL,
	VIP,
}
