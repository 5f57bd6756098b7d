/*
 * Holds one equippable item's kind, level, serial number, durability and optional expiry date, and
 * converts it to and from a JSON object tagged "_t" = "Artifact". Prices, upgrade limits and odds
 * are not stored on the item. They are read through Config from ArtifactsSetup.Artifacts by kind,
 * so every method that uses Config relies on the kind having an entry there. Both constructors and
 * OnEquip stamp LastDurabilityCheck with the current Unity time.
 */
using System;

using UnityEngine;
using System.Linq;
using System.Text;
using Boomlagoon.JSON;

public class Artifact 
{
    /// <summary>
    /// Starts at -1; nothing in this class changes it.
    /// </summary>
    internal int positionInSlot = -1;

    /// <summary>
    /// Counts as broken at 0.0001 or below, as seen by IsWorking and CanBeEquipped. CanRepair
    /// reports no repair needed at 0.9999 or above.
    /// </summary>
    public float Durability = 0.0f;

    public DateTime? expireDate = null;

    internal float LastDurabilityCheck;

	public Artifact()
	{
        DurabilityChecked();
    }

	public Artifact(ArtifactKind artifactKind, int level, int serial)
	{
		Level = level;
		Serial = serial;
		ArtifactKind = artifactKind;
        DurabilityChecked();
    }

    public static Artifact Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }
    /// <summary>
    /// Returns null for a null source. A bad field does not abort the load: a NaN durability leaves
    /// 0, a date that cannot be parsed is logged and left null, and an empty or unknown kind name
    /// leaves ArtifactKind.None, with the parse error logged.
    /// </summary>
    public static Artifact DeserializeJson(JsonObject source)
    {
        if (source == null)
        {
            return null;
        }
        Artifact instance = new Artifact();
        float durability = (float)source.GetNumber("Durability");
        if (!float.IsNaN(durability))
        {
            instance.Durability = durability;
        }
        if (source.ContainsKey("expireDate"))
        {
            if (!String.IsNullOrEmpty(source.GetString("expireDate")))
            {
                try
                {
                    // DateTime.Parse reads with the current culture, the counterpart of the
                    // culture-formatted expireDate.ToString() that SerializeJson writes.
                    instance.expireDate = DateTime.Parse(source.GetString("expireDate"));
                }
                catch (FormatException)
                {
                    Debug.Log("Wrong date format: " + source.GetString("expireDate"));
                }
            }
        }
        else
        {
            instance.expireDate = null;
        }
        instance.ArtifactKind = ArtifactKind.None;
        try
        {
            // The name is saved with non-ASCII characters encoded, so it is decoded first;
            // Enum.Parse then needs the exact, case-sensitive member name.
            string kindName = Boomlagoon.JSON.Utils.DecodeEncodedNonAsciiCharacters(source.GetString("ArtifactKind"));
            if (kindName != String.Empty)
            {
                instance.ArtifactKind = (ArtifactKind)(Enum.Parse(typeof(ArtifactKind), kindName));
            }
        }
        catch (Exception e)
        {
            Debug.LogError("Enum parse error " + e);
        }
        // Level is saved through EncryptForSave, so it is read back with pint.Parse on the raw
        // JSON value.
        instance.Level = pint.Parse(source.GetValue("Level"));
        instance.Serial = (int)source.GetLong("Serial");
        return instance;
    }

    public string Serialize()
    {
        return SerializeJson().ToString();
    }
    public JsonObject SerializeJson()
    {
        JsonObject jsonObject = new JsonObject();
        jsonObject.Add("_t", "Artifact");
        jsonObject.Add("Durability", Durability);
        // The key is written only when a date is set, so an item without expiry loads back with a
        // null date through the ContainsKey check.
        if (expireDate != null)
        {
            jsonObject.Add("expireDate", expireDate.ToString());
        }
        jsonObject.Add("ArtifactKind", Boomlagoon.JSON.Utils.EncodeNonAsciiCharacters(ArtifactKind.ToString()));
        jsonObject.Add("Level", (Level).EncryptForSave());
        jsonObject.Add("Serial", Serial);
        return jsonObject;
    }


    public ArtifactKind ArtifactKind { get; private set; }

    public pint Level { get; private set; }

    public int Serial { get; private set; }

    public ArtifactsConfig Config
    {
		get
        {
			ArtifactsConfig config;
			// The lookup runs on every access; on a miss it logs an error and returns null.
			if (ArtifactsSetup.Artifacts.TryGetValue(ArtifactKind, out config))
            {
                return config;
            }

            Debug.LogError("No config for artifact " + ArtifactKind);
		    return null;
        }
    }

    public bool CanExpire()
    {
        return expireDate != null;
    }

	public bool IsExpired()
	{
        return expireDate == null || expireDate < DateTime.Now;
	}

    internal bool IsWorking()
    {
        return Durability > 0.0001f;
    }

    public bool CanBeEquipped()
    {
        return Durability > 0.0001f;
    }

    public string GetDescription()
    {
        return Localization.Get(ArtifactKind + "Descr");
    }

    public bool CanUpgrade()
    {
        // IncreaseLevel does not check this limit itself.
        return Level < Config.MaxArtifactLevel;
    }

    public int GetUpgradeCost()
    {
        return Config.UpgradeCostGold;
    }

    public float GetUpgradeProbability()
    {
        return Config.UpgradeProbability.GetValue((int)Level);
    }

    public bool CanSell()
    {
        return Config.CanSell;
    }

    public int GetSellPrice()
    {
        float price = Config.SellPriceGold;

        // Scales the configured price by durability, rounds to a multiple of 10 and sets a floor
        // of 100. For example, price 500 at durability 0.6 gives 300/10 = 30, times 10 = 300; at
        // durability 0.1 it gives 50, which is raised to 100.
        return Mathf.Max(100, Mathf.RoundToInt(price * Durability / 10f) * 10);
    }

    public int GetRepairPriceRubies()
    {
        return Mathf.FloorToInt(Config.RepairCostRubies.GetValue((int)Level));
    }

    public int GetRepairPriceGold()
    {
        // The gold repair price ignores durability and level: it is the configured sell price,
        // rounded, with the same floor of 100.
        float price = Config.SellPriceGold;
        return  Mathf.Max(100, Mathf.RoundToInt(price));
    }

    public int GetBuyPrice()
    {
        return Config.BuyPriceGold;
    }

    public void IncreaseLevel()
    {
        Level++;
    }

    public int ExpireAfter()
    {
        if (expireDate != null)
        {
            // Compares against Now, as IsExpired does (the date is read back as local time); gives
            // seconds left and a negative number once passed. 0 if there is no expiry.
            return (int) (expireDate - DateTime.Now).Value.TotalSeconds;
        }
        return default(int);
    }

    public void Destroy()
    {
        // A Serial of -1 marks the item as destroyed; all other state is kept.
        Serial = -1;
    }

	public bool CanRepair()
	{
		return Durability < 0.9999f;
	}

	public override string ToString()
	{
		return string.Format("ArtifactKind: {0}, Level: {1}, Serial: {2}, Durability: {3}, ExpireDate: {4}", ArtifactKind, Level, Serial, Durability, expireDate);
	}

    public void DurabilityChecked()
    {
        LastDurabilityCheck = Time.time;
    }

    public void SetLevelLabel(UILabel lvlLabel, GameObject lvlLabelObject)
    {
        // Level 1 hides the label. Other levels show "level/max", such as "3/5". At the maximum,
        // the text is the literal "[level]" followed by the maximum.
        if (Level != 1)
        {
            NGUITools.SetActive(lvlLabelObject, true);
            if (Level != Config.MaxArtifactLevel)
            {
                lvlLabel.text = Level + "/" + Config.MaxArtifactLevel;
            }
            else
            {
                lvlLabel.text = "[level]" + Config.MaxArtifactLevel;
            }
        }
        else
        {
            NGUITools.SetActive(lvlLabelObject, false);
        }
    }

    public void OnEquip()
    {
        DurabilityChecked();
    }
}
