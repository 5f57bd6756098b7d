/// <summary>
/// Gives a single fixed reward. Processing adds its response to the login bonus list, shows the
/// gifts popup and then credits the reward. The day overload throws NotImplementedException.
/// </summary>
public class OneTimeBonus : Bonus
{
    public Reward reward;

    public OneTimeBonus(string bonusId, Reward reward)
    {
        bonusType = BonusType.ONE_TIME;
        this.bonusId = bonusId;
        this.reward = reward;
    }

    public override Reward GetReward()
    {
        return reward;
    }

    public override Reward GetReward(int day)
    {
        throw new System.NotImplementedException();
    }

    public override void Process(BonusHistoryHolder historyHolder)
    {
        Auth.loginData.bonuses.Add(BonusResponse.GetAsBonusResponse(this));
        Integration.ShowGiftsAndBonusesPopup();
        reward.Process();
    }

}
