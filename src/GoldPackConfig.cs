/// <summary>
/// One ruby to gold exchange: pay Ruby rubies, get Gold gold.
/// </summary>
public class GoldPackConfig
{
	public GoldPack Pack;
	public int Gold;
	public int Ruby;

	public GoldPackConfig(GoldPack pack, int ruby, int gold)
	{
		Pack = pack;
		Ruby = ruby;
		Gold = gold;
	}

	/// <summary>
	/// The gold above the plain rate: 50 rubies for 600 gold at 10 a ruby is a bonus of 100.
	/// </summary>
	public int GetBonusGold()
	{
		return Gold - Ruby * RubySetup.RubiesToGoldRatio;
	}
}
