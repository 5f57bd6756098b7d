using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Constants of the ruby economy.
/// </summary>
public static class RubySetup
{
	static public int MaxLives = 5;

	/// <summary>
	/// Rubies for the artifact that unlocks a campaign.
	/// </summary>
	static public int CampaignUnlockerPrice = 50;

	/// <summary>
	/// Seconds until the next life comes back while below MaxLives.
	/// </summary>
	static public int LifeRestoreSeconds = 1800;

	/// <summary>
	/// Rubies for one missing life, rounded up over all missing: 3 lives cost 5.
	/// </summary>
	static public float LifeToRubyRatio = 1.5f;

	static public int RubiesToGoldRatio = 10;

	static public int StarToRubyRatio = 2;

	/// <summary>
	/// Seconds of the hidden wait when the next life's time is unknown.
	/// </summary>
	static public int WealthUpdateTimeout = 60;

	static public List<GoldPackConfig> GoldExchangeRates = new List<GoldPackConfig>
	{
		new GoldPackConfig(GoldPack.Small, 10, 100),
		new GoldPackConfig(GoldPack.Medium, 50, 600),
		new GoldPackConfig(GoldPack.Big, 100, 1300),
	};

	static public Dictionary<GoldPack, GoldPackConfig> GoldExchangeRatesDict = GoldExchangeRates.ToDictionary(p => p.Pack);

	/// <summary>
	/// Key: stars, value: rubies. A pack with more stars than value / StarToRubyRatio gives the rest
	/// as a bonus.
	/// </summary>
	static public List<KeyValuePair<int, int>> StarsExchangeRates = new List<KeyValuePair<int, int>>
	{
		new KeyValuePair<int, int>(10, 20),
		new KeyValuePair<int, int>(25, 40),
		new KeyValuePair<int, int>(60, 100),
		new KeyValuePair<int, int>(130, 200),
	};

	/// <summary>
	/// The rubies that a pack of stars costs; 0 for no such pack.
	/// </summary>
	public static int GetStarsPrice(int stars)
	{
		foreach (KeyValuePair<int, int> rate in StarsExchangeRates)
		{
			if (rate.Key == stars)
			{
				return rate.Value;
			}
		}
		return 0;
	}

	/// <summary>
	/// Rubies for one pack of the booster.
	/// </summary>
	public static int GetBoosterPrice(SpellKind kind)
	{
		switch (kind)
		{
			case SpellKind.Shuffle:
				return 5;
			case SpellKind.Mega:
				return 15;
			default:
				return 10;
		}
	}

	/// <summary>
	/// Boosters in one pack: the SpellSetup count for the level's campaign (1 outside a level).
	/// </summary>
	public static int GetBoosterCount(SpellKind kind)
	{
		int count;
		DictionaryFixed<SpellKind, int> counts;
		if (The.level != null && SpellSetup.AvailableSpells.TryGetValue(The.level.Campaign, out counts) && counts.TryGetValue(kind, out count))
		{
			return count;
		}
		return 1;
	}

	/// <summary>
	/// Short of rubies for a booster: the smallest ruby pack is bought at once where the store
	/// sells it; false sends the player to the shop.
	/// </summary>
	public static bool UseFastPurchase(SpellKind kind, out PurchaseKind cheapestPack)
	{
		cheapestPack = PurchaseKind.purchase_rubies;
		return Payments.PaymentServiceExists();
	}
}
