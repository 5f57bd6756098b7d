/// <summary>
/// The game server's description of an opponent: name, photo address and rating.
/// </summary>
public class OpponentInfoResponse
{
	public string name;
	public string photo;
	public int rating;
}
