using System;
using System.Collections.Generic;
using Boomlagoon.JSON;
using UnityEngine;

public class BonusHistoryHolder
{
    /// <summary>
    /// Null until the first AddHistory or a deserialized "histories" object. Every reader must
    /// allow for null.
    /// </summary>
    public DictionaryFixed<string, BonusHistory> histories;

	public BonusHistoryHolder ()
	{
	}
	
	/// <summary>
	/// Creates the collection on first use, then stores the history under name.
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
    /// Returns null both when nothing is stored at all and when name is unknown.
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
		BonusHistoryHolder r = new BonusHistoryHolder();
		JsonObject _historiesObject = source.GetObject("histories");
		// A missing "histories" key leaves the collection null, which GetHistory already handles.
		if (_historiesObject != null) {
			r.histories = new DictionaryFixed<string, BonusHistory>();
			foreach (var __source in _historiesObject) {
				string _key = __source.Key;
				BonusHistory _histories_val = BonusHistory.DeserializeJson(__source.Value.Obj);
				r.histories.Add(_key, _histories_val);
			}
		}
		return r;
	}

	public String Serialize()
	{
	    return SerializeJson().ToString();
	}

	public global::Boomlagoon.JSON.JsonObject SerializeJson()
	{
		JsonObject result = new JsonObject();
		result.Add("_t", "BonusHistoryHolder");
		if (this.histories != null) {
			JsonObject object_histories = new JsonObject();
			foreach (KeyValuePair<string, BonusHistory> _pair in this.histories) 
			{
				if (object_histories != null)
	            {
					// Keys are the bonus ids that ChainedBonus looks up through GetHistory.
					object_histories.Add(_pair.Key.ToString(), _pair.Value.SerializeJson());
	            }
			}

			result.Add("histories", object_histories);
		}

		return result;
	}
}
