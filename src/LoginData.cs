using System;
using System.Collections.Generic;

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

	/// <summary>
	/// The bonuses waiting to be shown (from the login reply, and those the game grants itself).
	/// </summary>
	public List<BonusResponse> bonuses;

	public LoginData(LoginToken token)
	{
		loginToken = token.loginToken;
		data = token.data;
		giftAfter = token.giftAfter;
		bonuses = token.bonuses ?? new List<BonusResponse>();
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
