/*
 * Holds a type name, an int balance and a secondsTillNext value, and round-trips them through JSON
 * under the tag "W".
 */
using Boomlagoon.JSON;

public class W : RequestDecoder<W>
{
    public string type;
    public int balance;
    public long secondsTillNext;

    public W()
    {
    }

    public static W Deserialize(string s)
    {
        JsonObject jsonObject = JsonObject.Parse(s);

        return DeserializeJson(jsonObject);
    }

    public static W DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;
        return new W()
        {
            type = source.GetString("type"),
            balance = (int)source.GetLong("balance"),
            secondsTillNext = source.GetLong("secondsTillNext"),
        };
    }
    
    public override string Serialize()
    {
        return SerializeJson().ToString();
    }

    public JsonObject SerializeJson()
    {
        return new JsonObject
        {
            {"_t", "W"},
            {"type", type},
            {"balance", balance},
            {"secondsTillNext", secondsTillNext},
        };
    }
}
