/*
 * Payment record that round-trips through JSON. DeserializeJson copies the link, status, type,
 * source, time and id from keys of the same names, and SerializeJson writes them back with the tag
 * "Payment".
 */
using Boomlagoon.JSON;

public class Payment : RequestDecoder<Payment>
{
    public string externalLink;
    public string status;
    public string type;
    /// <summary>
    /// Inside DeserializeJson's object initializer, the left side of "source =" is this field and
    /// the right side is the method's parameter.
    /// </summary>
    public string source;
    /// <summary>
    /// time and id stay 64-bit and are not narrowed to int.
    /// </summary>
    public long time;
    public long id;

    public Payment()
    {
    }

    public static Payment Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static Payment DeserializeJson(JsonObject source)
    {
        // A null object gives null, not an empty payment.
        if (source == null)
            return null;
        return new Payment()
        {
            externalLink = source.GetString("externalLink"),
            status = source.GetString("status"),
            type = source.GetString("type"),
            source = source.GetString("source"),
            time = source.GetLong("time"),
            id = source.GetLong("id"),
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
            {"_t", "Payment"},
            {"externalLink", externalLink},
            {"status", status},
            {"type", type},
            {"source", source},
            {"time", time},
            {"id", id},
        };
    }

    public override string ToString()
    {
        return string.Format("ExternalLink: {0}, Status: {1}, Type: {2}, Source: {3}, Time: {4}, ID: {5}",
                             externalLink, 
                             status, 
                             type, 
                             source,
                             time,
                             id);
    }
}
