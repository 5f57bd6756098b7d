using System;

/// <summary>
/// The session that the game server's login gave: the token and when gifts may be sent again.
/// </summary>
public class LoginData
{
	public string loginToken;
	public string data;

	/// <summary>
	/// Unix time in milliseconds (UTC) from which gifts can be sent again; 0 = now, negative = never
	/// (gifting is off for this account).
	/// </summary>
	public long giftAfter;

	public LoginData(string loginToken, string data, long giftAfter)
	{
		this.loginToken = loginToken;
		this.data = data;
		this.giftAfter = giftAfter;
	}

	public bool CanGiftsBeSentInGeneral
	{
		get
		{
			return giftAfter >= 0;
		}
	}

	public bool CanGiftsBeSentNow
	{
		get
		{
			return CanGiftsBeSentInGeneral && DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() >= giftAfter;
		}
	}
}
