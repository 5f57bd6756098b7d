/// <summary>
/// Credits its fixed reward straight away on processing and adds no login bonus response;
/// GetReward(day) returns null for every day.
/// </summary>
public class VipBonus : Bonus
{
    public Reward reward;

    public VipBonus(string bonusId, Reward reward)
    {
        bonusType = BonusType.VIP;
        this.bonusId = bonusId;
        this.reward = reward;
    }

    public override Reward GetReward()
    {
        return reward;
    }

    public override Reward GetReward(int day)
    {
        return null;
    }

    public override void Process(BonusHistoryHolder historyHolder)
    {
        reward.Process();
    }

}
