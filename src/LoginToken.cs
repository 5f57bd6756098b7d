/*
 * Holds the server's login reply, made of a token, a data string, a list of bonus responses and a
 * giftAfter number. It converts the reply to and from a JSON object tagged LoginToken, with the
 * bonuses as a nested array.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Boomlagoon.JSON;

public class LoginToken : RequestDecoder<LoginToken>
{
    public string loginToken;
    public string data;
    public List<BonusResponse> bonuses;
    public long giftAfter;

    public LoginToken() {}

    /// <summary>
    /// The bonuses are left out of the text.
    /// </summary>
    public override string ToString()
    {
        return String.Format("LoginToken: {0}, Data: {1}, GiftAfter: {2}", loginToken, data, giftAfter);
    }

    public static LoginToken Deserialize(String s)
	{
	    return LoginToken.DeserializeJson(JsonObject.Parse(s));
	}

	public static LoginToken DeserializeJson(global::Boomlagoon.JSON.JsonObject source)
	{
	    if (source == null) return null;
		LoginToken token = new LoginToken();
		token.loginToken = source.GetString("loginToken");
		token.data = source.GetString("data");
		JSONArray bonusesArray = source.GetArray("bonuses");
		// bonuses stays null when the reply has no bonuses array, so code that reads it must allow
		// for null.
		if (bonusesArray != null) {
			token.bonuses = new List<BonusResponse>();
			foreach (JSONValue entry in bonusesArray) {
				BonusResponse bonus = BonusResponse.DeserializeJson(entry.Obj);
				token.bonuses.Add(bonus);
			}
		}

		token.giftAfter = source.GetLong("giftAfter");
		return token;
	}

	public override String Serialize()
	{
	    return SerializeJson().ToString();
	}

	public global::Boomlagoon.JSON.JsonObject SerializeJson()
	{
		JsonObject result = new JsonObject();
		result.Add("_t", "LoginToken");
		result.Add("loginToken", loginToken);
		result.Add("data", data);
		// A null list writes no bonuses key, mirroring the read side, while an empty list writes
		// an empty array.
		if (this.bonuses != null) {
			JSONArray bonusesArray = new JSONArray();
			foreach (BonusResponse bonus in bonuses)
			{
				if (bonusesArray != null)
				{
					bonusesArray.Add(bonus.SerializeJson());
				}
			}

			result.Add("bonuses", bonusesArray);
		}

		result.Add("giftAfter", giftAfter);
		return result;
	}
}
