/// <summary>
/// Base of the game server's replies. Each subclass T brings its own static Deserialize and
/// DeserializeJson, which AutoJsonDecoder picks by the "_t" tag, and writes itself back with Serialize.
/// </summary>
public abstract class RequestDecoder<T>
{
	public abstract string Serialize();
}
