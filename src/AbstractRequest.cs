using System.Collections.Generic;

/// <summary>
/// A JSON message for the game server: Serialize gives the body, url the path under
/// ServerSetup.LobbyServerAddress, and the headers travel with the POST (see Server).
/// </summary>
public abstract class AbstractRequest
{
	public readonly Dictionary<string, string> headers = new Dictionary<string, string>();

	public abstract string Serialize();

	/// <summary>
	/// Null means the message has no endpoint of its own (parts of other messages, stats);
	/// Server refuses to post it.
	/// </summary>
	public virtual string url
	{
		get
		{
			return null;
		}
	}

	public void AddHeader(string name, string value)
	{
		headers[name] = value;
	}
}
