/// <summary>
/// A ruby to gold exchange pack.
/// </summary>
public enum GoldPack
{
	Small,
	Medium,
	Big,
}
