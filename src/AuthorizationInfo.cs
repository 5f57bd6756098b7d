/*
 * Carries a user id and a source string, maps the source to a PartnerKind, and converts to and
 * from JSON through JsonObject; serialization adds a "_t" type tag that deserialization ignores.
 */
using Boomlagoon.JSON;

public class AuthorizationInfo: RequestDecoder<AuthorizationInfo>
{
    public string uid;
    public string source;

#region ctors
    
    public AuthorizationInfo(string uid, string source)
    {
        this.uid = uid;
        this.source = source;
    }

    public AuthorizationInfo()
    {
    }

#endregion

    /// <summary>
    /// The match is exact and case-sensitive, so any other value, null included, reaches the
    /// default branch and throws.
    /// </summary>
    public PartnerKind GetPartnerKind()
    {
        switch (source)
        {
            case "FACEBOOK":
                return PartnerKind.Facebook;
            case "GOOGLE":
                return PartnerKind.GooglePlus;
            case "ODNOKLASSNIKI_RU":
                return PartnerKind.Ok;
            default:
                throw new System.NotImplementedException();
        }
    }

#region (de)serialization

    public static AuthorizationInfo Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static AuthorizationInfo DeserializeJson(JsonObject source)
    {
        // A null object gives null rather than an exception.
        if (source == null)
        {
            return null;
        }

        return new AuthorizationInfo
        {
            uid = source.GetString("uid"),
            source = source.GetString("source"),
        };
    }

    public override string Serialize()
    {
        return SerializeJson().ToString();
    }

    public JsonObject SerializeJson()
    {
        // The "uid" and "source" keys match those read in DeserializeJson, so a round trip keeps
        // both fields.
        return new JsonObject
        {
            { "_t", "AuthorizationInfo" },
            { "uid", uid },
            { "source", source },
        };
    }

#endregion
}
