/// <summary>
/// The store of the player's resources: amounts, enchants and the last life restored.
/// </summary>
public interface PlayerWealth
{
	int Get(WealthType resourceType);

	bool Consume(WealthType resourceType, int value, TransactionType type);

	void AddLocally(WealthType resourceType, int amount, TransactionType txType, System.DateTime when);

	bool HasEnchant(WealthType itemType);

	void GiveEnchant(WealthType itemType);

	System.DateTime LastHeartIncrease { get; set; }
}
