/*
 * Keeps one BonusHistory per bonus id and converts the whole set to and from a JSON object tagged
 * BonusHistoryHolder, with the histories nested under a histories object keyed by id. The
 * dictionary is created only when a first history is added or the JSON has a histories object, so
 * it may be null.
 */
using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;

public class BonusHistoryHolder
{
    public DictionaryFixed<string, BonusHistory> histories;

	public BonusHistoryHolder ()
	{
	}
	
	/// <summary>
	/// Replaces any history already stored under the same name.
	/// </summary>
	public void AddHistory(string name, BonusHistory history)
    {
        if (histories == null)
        {
            histories = new DictionaryFixed<string, BonusHistory>();
        }
        histories[name] = history;
    }

    /// <summary>
    /// Returns null both when no dictionary exists yet and when the name is not in it.
    /// </summary>
    public BonusHistory GetHistory(string name)
    {
        if (histories == null)
        {
            return null;
        }
        BonusHistory result;
        histories.TryGetValue(name, out result);
        return result;
    }

    public static BonusHistoryHolder Deserialize(String s)
	{
	    return BonusHistoryHolder.DeserializeJson(JsonObject.Parse(s));
	}

	public static BonusHistoryHolder DeserializeJson(global::Boomlagoon.JSON.JsonObject source)
	{
	    if (source == null) return null;
		BonusHistoryHolder holder = new BonusHistoryHolder();
		JsonObject historiesObject = source.GetObject("histories");
		if (historiesObject != null) {
			holder.histories = new DictionaryFixed<string, BonusHistory>();
			foreach (var entry in historiesObject) {
				string bonusId = entry.Key;
				BonusHistory history = BonusHistory.DeserializeJson(entry.Value.Obj);
				holder.histories.Add(bonusId, history);
			}
		}
		return holder;
	}

	public String Serialize()
	{
	    return SerializeJson().ToString();
	}

	public global::Boomlagoon.JSON.JsonObject SerializeJson()
	{
		JsonObject result = new JsonObject();
		result.Add("_t", "BonusHistoryHolder");
		// A null dictionary writes no histories key, and reading that back leaves the dictionary
		// null again.
		if (this.histories != null) {
			JsonObject historiesObject = new JsonObject();
			foreach (KeyValuePair<string, BonusHistory> pair in this.histories) 
			{
				if (historiesObject != null)
	            {
					historiesObject.Add(pair.Key.ToString(), pair.Value.SerializeJson());
	            }
			}

			result.Add("histories", historiesObject);
		}

		return result;
	}
}
