/*
 * Describes one pending save: hashes of the local and remote saves, a description and a timestamp.
 * It is stored as JSON tagged "SaveTransaction" inside the SaveTransactions journal.
 */
using UnityEngine;
using System;
using Boomlagoon.JSON;

public class SaveTransaction
{
    public string LocalSaveHash;
    public string LocalDescription;
    public string RemoteSaveHash;
    /// <summary>
    /// Defaults to the local time at construction, and DeserializeJson keeps this default when
    /// "Date" is absent, empty or unparseable.
    /// </summary>
    public DateTime Date = DateTime.Now;

    public SaveTransaction()
    {
    }

    public static SaveTransaction Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static SaveTransaction DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;
        var save = new SaveTransaction();
        save.LocalSaveHash = source.GetString("LocalSaveHash");
        save.LocalDescription = source.GetString("LocalDescription");
        save.RemoteSaveHash = source.GetString("RemoteSaveHash");
        // Date is written and read in the invariant culture, so a locale change does not alter
        // it; a failure is only logged.
        if (!string.IsNullOrEmpty(source.GetString("Date")))
        {
            try
            {
                // DateTime.Parse throws FormatException for text it cannot read, and only that
                // exception is caught here.
                save.Date = DateTime.Parse(source.GetString("Date"), System.Globalization.CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                Debug.Log("Wrong date format: " + source.GetString("Date"));
            }
        }
        return save;
    }

    public string Serialize()
    {
        return SerializeJson().ToString();
    }

    public JsonObject SerializeJson()
    {
        return new JsonObject
        {
            {"_t", "SaveTransaction"},
            {"LocalSaveHash", LocalSaveHash},
            {"LocalDescription", LocalDescription},
            {"RemoteSaveHash", RemoteSaveHash},
            {"Date", Date.ToString(System.Globalization.CultureInfo.InvariantCulture)},
        };
    }

    /// <summary>
    /// Here Date is formatted with the current culture, not the invariant one used by
    /// SerializeJson.
    /// </summary>
    public override string ToString()
    {
		return string.Format("LocalSaveHash: {0}, LocalDescription: {1}, RemoteSaveHash: {2}, Date: {3}", 
		                            LocalSaveHash,
		                            LocalDescription,
		                            RemoteSaveHash,
		                            Date);
    }
}
