/*
 * Offers a chain of daily rewards and adds to the login bonus list the reward for the day the
 * stored history has reached. Process needs Auth.loginData and its bonus list to exist.
 */
using System.Collections.Generic;

public class ChainedBonus : Bonus
{
    public List<Reward> rewards;
    public int days;

    public ChainedBonus(string bonusId, List<Reward> rewards, int days)
    {
        bonusType = BonusType.PER_DAY_CHAINED;
        this.bonusId = bonusId;
        this.rewards = rewards;
        this.days = days;
    }

    public override Reward GetReward()
    {
        return null;
    }

    public override Reward GetReward(int day)
    {
        return rewards[day];
    }

    public override void Process(BonusHistoryHolder historyHolder)
    {
        var chainedUseUntilNow = 0; //фактически с нуля
		var history = historyHolder.GetHistory(bonusId);
        // A chainedUse from 1 to days-1 is used as the reward index, while zero, a finished chain
        // or no history start at index 0. With days 7, chainedUse 3 gives rewards[3] and
        // chainedUse 7 gives rewards[0].
        if (history != null && history.chainedUse > 0 && history.chainedUse < days)
        {
			chainedUseUntilNow = history.chainedUse;
        }
        Auth.loginData.bonuses.Add(BonusResponse.GetAsBonusResponse(this, chainedUseUntilNow));
        Integration.ShowGiftsAndBonusesPopup();
    }

}
