/// <summary>
/// Base for bonuses: each gives a reward, optionally per day, and processes itself.
/// </summary>
public abstract class Bonus
{
    public string bonusId;
    public BonusType bonusType;
    public abstract Reward GetReward();
    public abstract Reward GetReward(int day);
    public abstract void Process(BonusHistoryHolder historyHolder);
}
