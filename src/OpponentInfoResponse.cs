using Boomlagoon.JSON;

/// <summary>
/// The game server's description of an opponent: name, photo address and rating.
/// </summary>
public class OpponentInfoResponse : RequestDecoder<OpponentInfoResponse>
{
	public string name;
	public string photo;
	public int rating;

	public static OpponentInfoResponse DeserializeJson(JsonObject source)
	{
		if (source == null)
		{
			return null;
		}
		return new OpponentInfoResponse
		{
			name = source.GetString("name"),
			photo = source.GetString("photo"),
			rating = (int)source.GetLong("rating"),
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
			{ "_t", "OpponentInfoResponse" },
			{ "name", name },
			{ "photo", photo },
			{ "rating", rating },
		};
	}
}
