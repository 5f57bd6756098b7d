/*
 * Builds an account request that carries an extra data payload and picks its endpoint from an
 * authentication method name. The full constructor reads the stored login and password from
 * PlayerPrefs. Serialize writes those, with the uid, game and payload, into a JSON object tagged
 * "AuthRequestWithData", and DeserializeJson reads the same keys back.
 */
using Boomlagoon.JSON;
using UnityEngine;


public class AuthRequestWithData : AuthRequest
{
    public string data;
    /// <summary>
    /// Only the three-argument constructor sets this, and it is neither written to nor read from
    /// JSON. An instance built by DeserializeJson or by the empty constructor has a null method, so
    /// url gives "account/".
    /// </summary>
    readonly string authMethod;

    public AuthRequestWithData()
    {
    }

    public AuthRequestWithData(string anUid, string authMethod, string data)
        : base(anUid)
    {
        email = PlayerPrefs.GetString("login");
        password = PlayerPrefs.GetString("password");
        uid = anUid;
        this.authMethod = authMethod;
        this.data = data;
    }

    public static new AuthRequestWithData Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static new AuthRequestWithData DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;
        return new AuthRequestWithData()
        {
            data = source.GetString("data"),
            uid = source.GetString("uid"),
            email = source.GetString("email"),
            password = source.GetString("password"),
            game = source.GetString("game"),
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
            {"_t", "AuthRequestWithData"},
            {"data", data},
            {"uid", uid},
            {"email", email},
            {"password", password},
            {"game", game},
        };
    }

    override public string url
    {
        get
        {
            return "account/" + authMethod;
        }
    }

    public override string ToString()
    {
        return string.Format("{0}, Data: {1}", base.ToString(), data);
    }
}
