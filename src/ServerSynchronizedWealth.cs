/*
 * Keeps the player's resource counts, enchant set and last heart increase time, and converts them
 * to and from a JSON object tagged ServerSynchronizedWealth. Counts are pint values. Each member
 * read or written is bracketed by a PintHelper push and pop of its name, nested again for each
 * resource entry, so those calls must stay paired. The spend and add methods change the counts in
 * place, and Set and AddLocally cap lives at RubySetup.MaxLives.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Boomlagoon.JSON;
using UnityEngine;

public class ServerSynchronizedWealth : RequestDecoder<ServerSynchronizedWealth>, PlayerWealth
{
    public DictionaryFixed<WealthType, pint> Resources;

	public HashSet<WealthType> enchants = new HashSet<WealthType>();
	
	public DateTime lastHeartIncrease;

    /// <summary>
    /// A new wealth starts with 55 rubies, full lives and the heart time at the current UTC moment;
    /// DeserializeJson starts from these defaults.
    /// </summary>
    public ServerSynchronizedWealth()
    {
		Resources = new DictionaryFixed<WealthType, pint>();
		Resources[WealthType.RUBIES] = 55;
		Resources[WealthType.LIVES] = RubySetup.MaxLives;
		lastHeartIncrease = DateTime.UtcNow;
    }

    public static ServerSynchronizedWealth Deserialize(String s)
    {
        return ServerSynchronizedWealth.DeserializeJson(JsonObject.Parse(s));
    }

    public static ServerSynchronizedWealth DeserializeJson(JsonObject source)
    {
        if (source == null) return null;
        ServerSynchronizedWealth wealth = new ServerSynchronizedWealth();
		PintHelper.PushMemberName("Resources");
		JsonObject resourcesObject = source.GetObject("Resources");
		// A present Resources object replaces the default dictionary whole, so a counter it omits
		// reads as 0 through Get instead of keeping its default. Without the object, the defaults
		// stay.
		if (resourcesObject != null) {
			wealth.Resources = new DictionaryFixed<WealthType, pint>();
			foreach (var entry in resourcesObject) {
				// An empty or unknown key (a type of a newer version) is skipped: it would fall back
				// to RUBIES and collide with, or stand in for, the real RUBIES entry.
				var type = WealthType.RUBIES;
				try
				{
					string keyString = Utils.DecodeEncodedNonAsciiCharacters(entry.Key);
					if ( keyString != string.Empty) type = (WealthType) Enum.Parse(typeof(WealthType), keyString);
					else continue;
				}
				catch(Exception ex)
				{
					Debug.LogError("Enum parse error " + ex);
					continue;
				}
				// The resource's own name is pushed inside Resources before its value is parsed,
				// the same nesting SerializeJson uses around EncryptForSave.
				PintHelper.PushMemberName(type.ToString());
				pint amount = pint.Parse(entry.Value);
				PintHelper.PopMemberName();
				wealth.Resources.Add(type, amount);
			}
		}
		PintHelper.PopMemberName();

		PintHelper.PushMemberName("enchants");
		JSONArray enchantsArray = source.GetArray("enchants");
		if (enchantsArray != null) {
			// A present enchants array replaces the empty default set.
			wealth.enchants = new HashSet<WealthType>();
			foreach (JSONValue value in enchantsArray) {
				WealthType enchant = WealthType.RUBIES;

				try
				{
					string valueStr = Utils.DecodeEncodedNonAsciiCharacters(value.Str);
					if ( valueStr != string.Empty) enchant = (WealthType) Enum.Parse(typeof(WealthType), valueStr);
				}
				catch(Exception ex)
				{
					Debug.LogError("Enum parse error " + ex);
				}
				wealth.enchants.Add(enchant);
			}
		}
		PintHelper.PopMemberName();

		PintHelper.PushMemberName("lastHeartIncrease");
		if (!string.IsNullOrEmpty(source.GetString("lastHeartIncrease")))
		{
			try
			{
				// The parsed value comes from DateTime.ToString, which carries no offset, so the
				// UTC kind set in the constructor is not kept. Both sides use the invariant
				// culture, so a device with another date format reads the same date.
				wealth.lastHeartIncrease = DateTime.Parse(source.GetString("lastHeartIncrease"), CultureInfo.InvariantCulture);
			}
			catch(FormatException)
			{
				Debug.Log("Wrong date format: " + source.GetString("lastHeartIncrease"));
			}
		}
		PintHelper.PopMemberName();

		// Both key spellings set the same field through the property, so when both hold valid
		// dates the LastHeartIncrease one wins.
		PintHelper.PushMemberName("LastHeartIncrease");
		if (!string.IsNullOrEmpty(source.GetString("LastHeartIncrease")))
		{
			try
			{
				wealth.LastHeartIncrease = DateTime.Parse(source.GetString("LastHeartIncrease"), CultureInfo.InvariantCulture);
			}
			catch(FormatException)
			{
				Debug.Log("Wrong date format: " + source.GetString("LastHeartIncrease"));
			}
		}
		PintHelper.PopMemberName();

        return wealth;
    }

    public override String Serialize()
    {
        return SerializeJson().ToString();
    }

    public JsonObject SerializeJson()
    {
        JsonObject result = new JsonObject();
        result.Add("_t", "ServerSynchronizedWealth");
		PintHelper.PushMemberName("Resources");
		if (this.Resources != null) {
			JsonObject resourcesObject = new JsonObject();
			foreach (KeyValuePair<WealthType, pint> pair in this.Resources) 
			{
				if (resourcesObject != null)
                {
					PintHelper.PushMemberName(pair.Key.ToString());
					resourcesObject.Add(pair.Key.ToString(), pair.Value.EncryptForSave());
					PintHelper.PopMemberName();
                }
			}
			result.Add("Resources", resourcesObject);
		}
		PintHelper.PopMemberName();

		PintHelper.PushMemberName("enchants");
		if (this.enchants != null) {
			JSONArray enchantsArray = new JSONArray();
			foreach (WealthType value in enchants)
			{
				enchantsArray.Add(value.ToString());
			}
			result.Add("enchants", enchantsArray);
		}
		PintHelper.PopMemberName();

		PintHelper.PushMemberName("lastHeartIncrease");
		result.Add("lastHeartIncrease", lastHeartIncrease.ToString(CultureInfo.InvariantCulture));
		PintHelper.PopMemberName();
		// The same time is written under both spellings, so a reader of either key finds it.
		PintHelper.PushMemberName("LastHeartIncrease");
		result.Add("LastHeartIncrease", LastHeartIncrease.ToString(CultureInfo.InvariantCulture));
		PintHelper.PopMemberName();

        return result;
    }
	
	/// <summary>
	/// Returns false when the type has no entry or its count is below value. Equal counts fit, so
	/// 10 rubies fit a cost of 10.
	/// </summary>
	public bool Fits(WealthType resourceType, int value)
	{
		if(!Resources.ContainsKey(resourceType) || Resources[resourceType] < value) return false;
		return true;
	}
	
	/// <summary>
	/// Checks exactly as Fits does, then subtracts; when it returns false nothing changes.
	/// </summary>
	public bool Consume(WealthType resourceType, int value, TransactionType type)
	{
		if(!Resources.ContainsKey(resourceType) || Resources[resourceType] < value) return false;
		Resources[resourceType] -= value;
		return true;
	}
	
	/// <summary>
	/// An absent type reads as 0.
	/// </summary>
	public int Get(WealthType resourceType)
	{
		pint amount;
		if(Resources.TryGetValue(resourceType, out amount))
			return amount;
		return 0;
	}
	
	/// <summary>
	/// Lives above the cap are cut down: if MaxLives were 5, Set(LIVES, 8) would store 5. Other
	/// types are stored as given.
	/// </summary>
	public void Set(WealthType resourceType, int amount)
	{
		if(resourceType == WealthType.LIVES)
			amount = Mathf.Min(RubySetup.MaxLives, amount);
		Resources[resourceType] = amount;
	}

    public bool HasEnchant(WealthType itemType)
    {
        return enchants.Contains(itemType);
    }

    /// <summary>
    /// An enchant is both a member of the set and a resource count of 1, and RemoveEnchant drops
    /// both.
    /// </summary>
    public void GiveEnchant(WealthType itemType)
    {
        enchants.Add(itemType);
		Resources[itemType] = 1;
    }

    public void RemoveEnchant(WealthType itemType)
    {
        Resources.Remove(itemType);
        enchants.Remove(itemType);
    }

	public DateTime  LastHeartIncrease {
		get {
			return lastHeartIncrease;
		}
		set {
			lastHeartIncrease = value;
		}
	}

	/// <summary>
	/// A missing type is first added at 0, so adding 3 to an absent resource stores 3. For lives
	/// the sum is capped: if MaxLives were 5, adding 2 to 4 lives would store 5.
	/// </summary>
	public void AddLocally(WealthType resourceType, int amount, TransactionType txType, DateTime when)
	{
		if(!Resources.ContainsKey(resourceType))
		{
			Resources.Add(resourceType, 0);
		}
		
		int total = Resources[resourceType] + amount;
        if (resourceType == WealthType.LIVES)
        {
            total = Mathf.Min(RubySetup.MaxLives, total);
        } 
        
        Resources[resourceType] = total;
	}
}
