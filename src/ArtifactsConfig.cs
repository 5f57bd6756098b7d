/// <summary>
/// Tuning of one artifact kind: level cap, prices and upgrade chance per level.
/// </summary>
public class ArtifactsConfig
{
	public int MaxArtifactLevel = 1;
	public int UpgradeCostGold;
	public lfloat UpgradeProbability = new qfloat();
	public bool CanSell;
	public int SellPriceGold;
	public lfloat RepairCostRubies = new qfloat();
	public int BuyPriceGold;
}
