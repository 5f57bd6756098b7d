/*
 * Records when a bonus was last used, how many uses ran in a chain and a one-time flag, and
 * converts that record to and from JSON.
 */
using System;
using System.Text;
using Boomlagoon.JSON;
using UnityEngine;

public class BonusHistory
{
    /// <summary>
    /// Defaults to DateTime.MinValue, which DeserializeJson keeps when lastUsed is missing, empty
    /// or not a valid date.
    /// </summary>
    public DateTime lastUsed = DateTime.MinValue;
    public int chainedUse;
    public bool oneTimeAllowed;

    public BonusHistory() { }

    public BonusHistory(DateTime lastUsed, int chainedUse)
    {
        this.lastUsed = lastUsed;
        this.chainedUse = chainedUse;
    }

    public static BonusHistory Deserialize(String s)
	{
        return BonusHistory.DeserializeJson(JsonObject.Parse(s));
	}

	public static BonusHistory DeserializeJson(global::Boomlagoon.JSON.JsonObject source)
	{
	    if (source == null) return null;
        BonusHistory history = new BonusHistory();
		if (!string.IsNullOrEmpty(source.GetString("lastUsed")))
		{
			try
			{
				// DateTime.Parse uses the invariant culture, as does ToString in SerializeJson, so a
				// round trip holds when the device's locale changes.
				history.lastUsed = DateTime.Parse(source.GetString("lastUsed"), System.Globalization.CultureInfo.InvariantCulture);
			}
			catch(FormatException)
			{
				// A bad date is only logged, and the remaining fields are still read.
				Debug.Log("Wrong date format: " + source.GetString("lastUsed"));
			}
		}
		// The JSON number is read as a long and narrowed to int.
		history.chainedUse = (int)source.GetLong("chainedUse");
		history.oneTimeAllowed = source.GetBoolean("oneTimeAllowed");
		return history;
	}

	public String Serialize()
	{
	    return SerializeJson().ToString();
	}

	public global::Boomlagoon.JSON.JsonObject SerializeJson()
	{
		return new JsonObject {
			{ "_t", "BonusHistory" },
			{ "lastUsed", lastUsed.ToString(System.Globalization.CultureInfo.InvariantCulture) },
			{ "chainedUse", chainedUse },
            { "oneTimeAllowed", oneTimeAllowed },
		};
	}
}
