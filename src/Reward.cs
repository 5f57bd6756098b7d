/// <summary>
/// Pairs a reward kind with an amount. Process credits rubies or lives through Wealth as bonus
/// income, and any other reward type adds nothing.
/// </summary>
public class Reward
{
    public RewardType rewardType;
    public int amount;

    public Reward ()
	{
	}

    public Reward(RewardType rewardType, int amount)
    {
        this.rewardType = rewardType;
        this.amount = amount;
    }

    public void Process()
    {
        switch (rewardType)
        {
            case RewardType.RUBIES:
                Wealth.Add(WealthType.RUBIES, amount, TransactionType.BonusIncome);
                break;
            case RewardType.LIFE:
                Wealth.Add(WealthType.LIVES, amount, TransactionType.BonusIncome);
                break;
        }
    }
}
