/*
 * Builds the account request sent to the server from the stored login and password plus the game
 * id, and turns it to and from a JSON object tagged AuthRequest. The request path is account/
 * followed by the auth method given to the two-argument constructor.
 */
using System;
using System.Text;
using Boomlagoon.JSON;
using UnityEngine;

public class AuthRequest : AbstractRequest
{
    public string uid;
    public string email;
    public string password;
    /// <summary>
    /// Only the two-argument constructor sets this, and it is never written to JSON. A request made
    /// by the other constructors or by DeserializeJson has a null method, so its url is just
    /// account/.
    /// </summary>
    private readonly string authMethod;
    public string game;

    public AuthRequest(string anUid)
    {
        email = PlayerPrefs.GetString("login");
        password = PlayerPrefs.GetString("password");
        uid = anUid;
        game = GlobalSetup.gameId;
    }

    public AuthRequest(string anUid, string authMethod)
    {
        email = PlayerPrefs.GetString("login");
        password = PlayerPrefs.GetString("password");
        uid = anUid;
        this.authMethod = authMethod;
        game = GlobalSetup.gameId;
    }

	public AuthRequest ()
	{
	}

    public override string url { get {  return "account/" + authMethod; } }

    public override string ToString()
    {
        return String.Format("Uid: {0}, Email: {1}, AuthType: {2}", uid, email, authMethod);
    }

    public static AuthRequest Deserialize(String s)
	{
	    return AuthRequest.DeserializeJson(JsonObject.Parse(s));
	}

	public static AuthRequest DeserializeJson(global::Boomlagoon.JSON.JsonObject source)
	{
	    if (source == null) return null;
		AuthRequest request = new AuthRequest();
		request.uid = source.GetString("uid");
		request.email = source.GetString("email");
		request.password = source.GetString("password");
		request.game = source.GetString("game");
		return request;
	}

	public override String Serialize()
	{
	    return SerializeJson().ToString();
	}

	public global::Boomlagoon.JSON.JsonObject SerializeJson()
	{
		return new JsonObject {
			{ "_t", "AuthRequest" },
			{ "uid", uid },
			{ "email", email },
			{ "password", password },
			{ "game", game },
		};
	}

}
