/*
 * Error message with a numeric code and a text that round-trips through JSON. Serialize writes
 * "code" and "error" under the tag "ErrorRequest", and DeserializeJson reads the same keys back,
 * returning null for a null object.
 */
using Boomlagoon.JSON;


public class ErrorRequest : RequestDecoder<ErrorRequest>
{
    public int code;
    public string error;

    public ErrorRequest()
    {
    }

    public ErrorRequest(int code, string error)
    {
        this.code = code;
        this.error = error;
    }

    public static ErrorRequest Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static ErrorRequest DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;
        // The long code is narrowed to int to match the field type.
        return new ErrorRequest()
        {
            code = (int)source.GetLong("code"),
            error = source.GetString("error"),
        };
    }
    
    override public string Serialize()
    {
        return SerializeJson().ToString();
    }

    new public JsonObject SerializeJson()
    {
        return new JsonObject
        {
            {"_t", "ErrorRequest"},
            {"code", code},
            {"error", error},
        };
    }

    public override string ToString()
    {
        return string.Format("Code: {0}, Error: {1}", code, error);
    }
}
