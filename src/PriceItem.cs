/// <summary>
/// A rubies pack as a partner sells it: the rubies and the bonus rubies it gives.
/// </summary>
public class PriceItem
{
	public int baseRubies;
	public int bonusRubies;
}
