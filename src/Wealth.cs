using System;
using UnityEngine;

/// <summary>
/// The player's lives, rubies, gold, stars and enchants: a ServerSynchronizedWealth kept on this
/// device (its JSON in PlayerPrefs under "Wealth"). Every change is saved at once, goes to
/// onTransaction and refreshes the resource listeners of that type. Lives come back one every
/// RubySetup.LifeRestoreSeconds while below RubySetup.MaxLives.
/// </summary>
public static class Wealth
{
	const string SaveKey = "Wealth";

	static ServerSynchronizedWealth wealth;

	static string loadedFrom;

	/// <summary>
	/// True while the saved wealth is read: an error logged meanwhile (its statistic takes the
	/// rubies) gets the defaults, not a second read, which would clear the member path of the read
	/// under way.
	/// </summary>
	static bool loading;

	static DateTime clock;

	static float lastRealtime;

	/// <summary>
	/// Every change: the type, the signed amount and the reason (for the server's transactions).
	/// </summary>
	public static Action<WealthType, int, TransactionType> onTransaction;

	/// <summary>
	/// UTC now, advanced by the engine's real time so that runs of frames move it.
	/// </summary>
	public static DateTime Now
	{
		get
		{
			float realtime = Time.realtimeSinceStartup;
			if (clock == default(DateTime))
			{
				clock = DateTime.UtcNow;
			}
			else if (realtime > lastRealtime)
			{
				clock = clock.AddSeconds(realtime - lastRealtime);
			}
			lastRealtime = realtime;
			return clock;
		}
	}

	/// <summary>
	/// The loaded wealth; a new player has the ServerSynchronizedWealth defaults.
	/// </summary>
	public static ServerSynchronizedWealth Current
	{
		get
		{
			if (loading)
			{
				return new ServerSynchronizedWealth();
			}
			if (wealth == null || loadedFrom != Application.dataPath)
			{
				wealth = null;
				loadedFrom = Application.dataPath;
				string saved = PlayerPrefs.GetString(SaveKey, string.Empty);
				if (!string.IsNullOrEmpty(saved))
				{
					PintHelper.ClearPath();
					loading = true;
					try
					{
						wealth = ServerSynchronizedWealth.Deserialize(saved);
					}
					finally
					{
						loading = false;
					}
				}
				if (wealth == null)
				{
					wealth = new ServerSynchronizedWealth();
					wealth.LastHeartIncrease = Now;
				}
			}
			return wealth;
		}
	}

	/// <summary>
	/// Takes another wealth (the server's) as the player's, saves it and refreshes every counter.
	/// </summary>
	public static void Replace(ServerSynchronizedWealth newWealth)
	{
		wealth = newWealth;
		loadedFrom = Application.dataPath;
		Save();
		GuiBase.UpdateAllResourceListeners();
	}

	public static int Get(WealthType type)
	{
		RestoreLives();
		return Current.Get(type);
	}

	/// <summary>
	/// Pays the rubies and adds the artifact to the saved progress; false (nothing paid) when the
	/// rubies are short.
	/// </summary>
	public static bool BuyArtifactForRubies(int price, ArtifactKind kind)
	{
		if (!Consume(WealthType.RUBIES, price, TransactionType.Purchase))
		{
			return false;
		}
		Saves.CheckProgress();
		int serial = 1;
		while (The.progress.Artifacts.ContainsKey(serial))
		{
			serial++;
		}
		The.progress.Artifacts.Add(serial, new Artifact(kind, 1, serial));
		Saves.SaveProgress();
		return true;
	}

	/// <summary>
	/// Takes the amount only if there is enough; false leaves the wealth unchanged. A premium
	/// account never loses lives.
	/// </summary>
	public static bool Consume(WealthType type, int amount, TransactionType reason)
	{
		RestoreLives();
		if (type == WealthType.LIVES && IsPremiumAccount())
		{
			return true;
		}
		if (amount < 0 || !Current.Consume(type, amount, reason))
		{
			Debug.Log("Wealth: not enough " + type + " (" + Current.Get(type) + " < " + amount + ") for " + reason);
			return false;
		}
		Changed(type, -amount, reason);
		return true;
	}

	/// <summary>
	/// Lives never go above RubySetup.MaxLives; the excess is dropped.
	/// </summary>
	public static void Add(WealthType type, int amount, TransactionType reason)
	{
		RestoreLives();
		int before = Current.Get(type);
		Current.AddLocally(type, amount, reason, Now);
		Changed(type, Current.Get(type) - before, reason);
	}

	public static void GiveEnchant(WealthType type, TransactionType reason)
	{
		Current.GiveEnchant(type);
		Changed(type, 1, reason);
	}

	/// <summary>
	/// A lost level takes one life (none from a premium account).
	/// </summary>
	public static void LoseLife()
	{
		Consume(WealthType.LIVES, 1, TransactionType.LevelLost);
	}

	/// <summary>
	/// Pays the rubies and fills the lives up to RubySetup.MaxLives.
	/// </summary>
	public static bool ConvertRubiesToLives(int rubies)
	{
		return ConvertRubies(rubies, WealthType.LIVES, RubySetup.MaxLives - Get(WealthType.LIVES));
	}

	/// <summary>
	/// Pays the rubies and adds the amount of the other type; false (nothing changed) without
	/// enough rubies.
	/// </summary>
	public static bool ConvertRubies(int rubies, WealthType type, int amount)
	{
		if (rubies <= 0 && amount > 0 || !Consume(WealthType.RUBIES, rubies, TransactionType.ConvertRubies))
		{
			return false;
		}
		Add(type, amount, TransactionType.ConvertRubies);
		return true;
	}

	public static bool IsLivesOk()
	{
		return IsPremiumAccount() || Get(WealthType.LIVES) > 0;
	}

	public static bool IsPremiumAccount()
	{
		return Current.HasEnchant(WealthType.PREMIUM_ACCOUNT);
	}

	/// <summary>
	/// A premium account has no ads either.
	/// </summary>
	public static bool IsNoAdsAccount()
	{
		return IsPremiumAccount() || Current.HasEnchant(WealthType.NO_ADS);
	}

	/// <summary>
	/// Seconds until the next life; 0 when lives are full or for other types.
	/// </summary>
	public static float GetNextWealthUpdateDelay(WealthType type)
	{
		if (type != WealthType.LIVES || Get(WealthType.LIVES) >= RubySetup.MaxLives)
		{
			return 0f;
		}
		return (float)(RubySetup.LifeRestoreSeconds - (Now - Current.LastHeartIncrease).TotalSeconds);
	}

	/// <summary>
	/// One life for every full interval since the last one came back. While lives are full the
	/// interval starts anew, so the first lost life comes back a whole interval later.
	/// </summary>
	static void RestoreLives()
	{
		ServerSynchronizedWealth playerWealth = Current;
		DateTime now = Now;
		if (playerWealth.Get(WealthType.LIVES) >= RubySetup.MaxLives || playerWealth.LastHeartIncrease > now)
		{
			playerWealth.LastHeartIncrease = now;
			return;
		}
		int lives = (int)((now - playerWealth.LastHeartIncrease).TotalSeconds / RubySetup.LifeRestoreSeconds);
		if (lives <= 0)
		{
			return;
		}
		int before = playerWealth.Get(WealthType.LIVES);
		playerWealth.AddLocally(WealthType.LIVES, lives, TransactionType.LifeRestored, now);
		playerWealth.LastHeartIncrease = playerWealth.Get(WealthType.LIVES) >= RubySetup.MaxLives ? now : playerWealth.LastHeartIncrease.AddSeconds(lives * RubySetup.LifeRestoreSeconds);
		Changed(WealthType.LIVES, playerWealth.Get(WealthType.LIVES) - before, TransactionType.LifeRestored);
		if (IntegrationCallbacks.OnLiveGained != null)
		{
			IntegrationCallbacks.OnLiveGained();
		}
	}

	static void Changed(WealthType type, int amount, TransactionType reason)
	{
		Debug.Log("Wealth: " + type + " " + (amount >= 0 ? "+" : "") + amount + " = " + Current.Get(type) + " (" + reason + ")");
		Save();
		if (onTransaction != null)
		{
			onTransaction(type, amount, reason);
		}
		GuiBase.UpdateResourceListeners(GetResourceType(type), "Wealth " + reason);
	}

	static void Save()
	{
		PintHelper.ClearPath();
		PlayerPrefs.SetString(SaveKey, Current.Serialize());
		PlayerPrefs.Save();
	}

	static ResourceType GetResourceType(WealthType type)
	{
		switch (type)
		{
			case WealthType.RUBIES:
				return ResourceType.Ruby;
			case WealthType.LIVES:
				return ResourceType.Life;
			case WealthType.GOLD:
				return ResourceType.Gold;
			case WealthType.STARS:
				return ResourceType.Star;
			default:
				return ResourceType.PremiumAccount;
		}
	}
}
