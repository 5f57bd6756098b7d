/*
 * Describes a granted bonus: its type, reward kind and amount, name, a day number and a completed
 * flag, and converts it to and from a JSON object tagged BonusResponse. The factory methods take
 * the reward from the bonus, using the plain overload for single rewards and the day overload for
 * chained ones. They throw when the bonus has no reward of that kind.
 */
using System;
using System.Text;
using Boomlagoon.JSON;
using UnityEngine;

//объект, который сервер отправит клиенту
public class BonusResponse : RequestDecoder<BonusResponse>
{
    public BonusType bonusType;
    public RewardType rewardType;

    public bool completed;
    public int amount;
    public string name;

    public int day;

    /// <summary>
    /// A response built from a bonus is always marked completed and named after the bonus id.
    /// </summary>
    public BonusResponse(Bonus bonus, Reward reward)
    {
        amount = reward.amount;
        bonusType = bonus.bonusType;
        completed = true;
        name = bonus.bonusId;
        rewardType = reward.rewardType;
    }

    public BonusResponse(Bonus bonus, Reward reward, int day)
        : this(bonus, reward)
    {
        this.day = day;
    }

    public BonusResponse() {}

    public override string ToString()
    {
        return String.Format("BonusType: {0}, RewardType: {1}, Completed: {2}, Amount: {3}, Name: {4}, Day: {5}", bonusType, rewardType, completed, amount, name, day);
    }

    /// <summary>
    /// ChainedBonus returns no plain reward, so passing one here throws NotImplementedException.
    /// </summary>
    public static BonusResponse GetAsBonusResponse(Bonus bonus)
    {
        var reward = bonus.GetReward();
        if (reward == null)
        {
            throw new NotImplementedException("Bonus" + bonus.bonusId + " cannot be converted to BonusResponse");
        }
        return new BonusResponse(bonus, reward);
    }

    /// <summary>
    /// A VipBonus returns null for any day and so throws here; for a ChainedBonus the day picks the
    /// reward from its list.
    /// </summary>
    public static BonusResponse GetAsBonusResponse(Bonus bonus, int day)
    {
        var reward = bonus.GetReward(day);
        if (reward == null)
        {
            throw new NotImplementedException("Bonus" + bonus.bonusId + " cannot be converted to BonusResponse");
        }
        return new BonusResponse(bonus, reward, day);
    }

    public static BonusResponse Deserialize(String s)
	{
	    return BonusResponse.DeserializeJson(JsonObject.Parse(s));
	}

	public static BonusResponse DeserializeJson(global::Boomlagoon.JSON.JsonObject source)
	{
	    if (source == null) return null;
		BonusResponse response = new BonusResponse();
		// A missing or empty bonusType keeps PER_DAY, and a name that Enum.Parse rejects is logged
		// and also keeps it.
		response.bonusType = BonusType.PER_DAY;
		try
		{
			string bonusTypeString = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("bonusType"));
			if ( bonusTypeString != string.Empty) response.bonusType = (BonusType) Enum.Parse(typeof(BonusType), bonusTypeString);
		}
		catch(Exception ex)
		{
			Debug.LogError("Enum parse error " + ex);
		}
		// The reward type falls back the same way, with RUBIES as the default.
		response.rewardType = RewardType.RUBIES;
		try
		{
			string rewardTypeString = Utils.DecodeEncodedNonAsciiCharacters(source.GetString("rewardType"));
			if ( rewardTypeString!=string.Empty) response.rewardType = (RewardType) Enum.Parse(typeof(RewardType), rewardTypeString);
		}
		catch(Exception ex)
		{
			Debug.LogError("Enum parse error " + ex);
		}
		response.completed = source.GetBoolean("completed");
		response.amount = (int)source.GetLong("amount");
		response.name = source.GetString("name");
		response.day = (int)source.GetLong("day");
		return response;
	}

	public override String Serialize()
	{
	    return SerializeJson().ToString();
	}

	public global::Boomlagoon.JSON.JsonObject SerializeJson()
	{
		return new JsonObject {
			{ "_t", "BonusResponse" },
			{ "bonusType", Utils.EncodeNonAsciiCharacters(bonusType.ToString()) },
			{ "rewardType", Utils.EncodeNonAsciiCharacters(rewardType.ToString()) },
			{ "completed", completed },
			{ "amount", amount },
			{ "name", name },
			{ "day", day },
		};
	}
}
