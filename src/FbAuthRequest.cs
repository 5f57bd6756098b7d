/*
 * Builds an account request that adds a data payload and a game name to the inherited fields and
 * serializes them as JSON tagged "FbAuthRequest". The uid and the method name go to the base
 * constructor.
 */
using Boomlagoon.JSON;
using UnityEngine;


public class FbAuthRequest : AuthRequest
{
    public string data;

    public FbAuthRequest()
    {
    }

    public FbAuthRequest(string anUid, string authMethod, string data, string game)
        : base(anUid, authMethod)
    {
        this.data = data;
        this.game = game;
    }

    override public string Serialize()
    {
        return SerializeJson().ToString();
    }

    new public JsonObject SerializeJson()
    {
        return new JsonObject
        {
            {"_t", "FbAuthRequest"},
            {"data", data},
            {"uid", uid},
            {"email", email},
            {"password", password},
            {"game", game},
        };
    }
}
