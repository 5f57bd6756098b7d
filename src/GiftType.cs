/// <summary>
/// Kind of a social gift; sent and parsed by name.
/// </summary>
public enum GiftType
{
	LIFE,
	GIFT,
}
