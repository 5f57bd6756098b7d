using System;
using UnityEngine;

/// <summary>
/// The player's lives, rubies, gold and stars, kept on this device in PlayerPrefs ("Wealth" +
/// type name) and as pint in memory. Every change is saved at once and refreshes the resource
/// listeners of that type.
/// </summary>
public static class Wealth
{
	static DictionaryFixed<WealthType, pint> resources;

	/// <summary>
	/// A new player starts with 55 rubies and full lives.
	/// </summary>
	static int GetDefault(WealthType type)
	{
		switch (type)
		{
			case WealthType.RUBIES:
				return 55;
			case WealthType.LIVES:
				return RubySetup.MaxLives;
			default:
				return 0;
		}
	}

	static void Load()
	{
		if (resources != null)
			return;
		resources = new DictionaryFixed<WealthType, pint>();
		foreach (WealthType type in Enum.GetValues(typeof(WealthType)))
		{
			resources[type] = PlayerPrefs.GetInt("Wealth" + type, GetDefault(type));
		}
	}

	public static int Get(WealthType type)
	{
		Load();
		return resources[type];
	}

	/// <summary>
	/// Takes the amount only if there is enough; false leaves the wealth unchanged.
	/// </summary>
	public static bool Consume(WealthType type, int amount, TransactionType reason)
	{
		int current = Get(type);
		if (amount < 0 || current < amount)
		{
			Debug.Log("Wealth: not enough " + type + " (" + current + " < " + amount + ") for " + reason);
			return false;
		}
		Set(type, current - amount, reason);
		return true;
	}

	/// <summary>
	/// Lives never go above RubySetup.MaxLives; the excess is dropped.
	/// </summary>
	public static void Add(WealthType type, int amount, TransactionType reason)
	{
		int value = Get(type) + amount;
		if (type == WealthType.LIVES)
		{
			value = Mathf.Min(RubySetup.MaxLives, value);
		}
		Set(type, value, reason);
	}

	static void Set(WealthType type, int value, TransactionType reason)
	{
		Load();
		Debug.Log("Wealth: " + type + " " + resources[type] + " -> " + value + " (" + reason + ")");
		resources[type] = value;
		PlayerPrefs.SetInt("Wealth" + type, value);
		PlayerPrefs.Save();
		GuiBase.UpdateResourceListeners(GetResourceType(type), "Wealth " + reason);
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
			default:
				return ResourceType.Star;
		}
	}
}
