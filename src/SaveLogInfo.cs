/*
 * Describes one saved game entry, with a description, a save hash, a createdAt value and a format
 * number, and converts it to and from a JSON object tagged SaveLogInfo.
 */
using System;
using Boomlagoon.JSON;

public class SaveLogInfo : RequestDecoder<SaveLogInfo>
{
	public string description;
	public string saveHash;
	public long createdAt;
	public int format;

    public SaveLogInfo()
    {
    }

    public static SaveLogInfo Deserialize(String s)
	{
	    return SaveLogInfo.DeserializeJson(JsonObject.Parse(s));
	}

	public static SaveLogInfo DeserializeJson(global::Boomlagoon.JSON.JsonObject source)
	{
	    if (source == null) return null;
		SaveLogInfo info = new SaveLogInfo();
		info.description = source.GetString("description");
		info.saveHash = source.GetString("saveHash");
		info.createdAt = source.GetLong("createdAt");
		// format is read as a long and narrowed to int, while createdAt keeps the full long.
		info.format = (int)source.GetLong("format");
		return info;
	}

	public override String Serialize()
	{
	    return SerializeJson().ToString();
	}

	public JsonObject SerializeJson()
	{
		return new JsonObject {
			{ "_t", "SaveLogInfo" },
			{ "description", description },
			{ "saveHash", saveHash },
			{ "createdAt", createdAt },
			{ "format", format },
		};
	}
	
	/// <summary>
	/// Lists all four fields.
	/// </summary>
	public override string ToString ()
	{
		return string.Format ("Description: {0}, SaveHash: {1}, CreatedAt: {2}, Format: {3}", description, saveHash, createdAt, format);
	}
}
