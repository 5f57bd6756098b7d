/*
 * Builds a device authentication request that adds a partner name to the inherited account fields,
 * serializes them as JSON tagged "DeviceAuthRequest", and always targets the fixed path
 * "account/deviceauth".
 */
using Boomlagoon.JSON;

public class DeviceAuthRequest : AuthRequest
{
    public string partner;

    public DeviceAuthRequest()
    {
    }

    public DeviceAuthRequest(string anUid, string partner)
        : base(anUid)
    {
        this.partner = partner;
    }

    override public string Serialize()
    {
        return SerializeJson().ToString();
    }

    new public JsonObject SerializeJson()
    {
        return new JsonObject
        {
            {"_t", "DeviceAuthRequest"},
            {"partner", partner},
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
            return "account/deviceauth";
        }
    }
}
