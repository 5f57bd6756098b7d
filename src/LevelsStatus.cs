/*
 * Reads per-campaign progress from JSON. LevelsStatus maps each Campaign to a CampaignInfo, which
 * holds the last level reached and a score for each level number. Both classes only deserialize,
 * turning the string keys of the JSON into enum values and integers.
 */
using System;
using Boomlagoon.JSON;
using UnityEngine;

public class LevelsStatus
{
    /// <summary>
    /// Starts empty, so a status whose JSON lacks "levels" still has an empty map rather than null.
    /// </summary>
    public DictionaryFixed<Campaign, CampaignInfo> levels = new DictionaryFixed<Campaign, CampaignInfo>();

    public LevelsStatus() { }

    public static LevelsStatus Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static LevelsStatus DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;
        LevelsStatus status = new LevelsStatus();
        JsonObject levelsObj = source.GetObject("levels");
        if (levelsObj != null)
        {
            status.levels = new DictionaryFixed<Campaign, CampaignInfo>();
            foreach (var kvp in levelsObj)
            {
                // An empty campaign name maps to Campaign.None; an unknown one is skipped, so that
                // several such keys cannot collide on Add.
                Campaign campaignKey = Campaign.None;
                try
                {
                    // The key is passed through Utils.DecodeEncodedNonAsciiCharacters before it is
                    // matched against Campaign names.
                    var campaignName = Utils.DecodeEncodedNonAsciiCharacters(kvp.Key);
                    if (campaignName != string.Empty)
                        campaignKey = (Campaign)Enum.Parse(typeof(Campaign), campaignName);
                }
                catch (Exception e)
                {
                    Debug.LogError("Enum parse error " + e);
                    continue;
                }
                
                var campaignInfo = CampaignInfo.DeserializeJson(kvp.Value.Obj);
                status.levels.Add(campaignKey, campaignInfo);
            }
        }
        return status;
    }
}

public class CampaignInfo
{
    public int lastLevel;
    /// <summary>
    /// This has no initializer, so it stays null when "levelScores" is absent.
    /// </summary>
    public DictionaryFixed<int, int> levelScores;

    public CampaignInfo() { }

    public static CampaignInfo Deserialize(string s)
    {
        return DeserializeJson(JsonObject.Parse(s));
    }

    public static CampaignInfo DeserializeJson(JsonObject source)
    {
        if (source == null)
            return null;
        CampaignInfo info = new CampaignInfo();
        info.lastLevel = (int)source.GetLong("lastLevel");
        JsonObject scoresObj = source.GetObject("levelScores");
        if (scoresObj != null)
        {
            info.levelScores = new DictionaryFixed<int, int>();
            foreach (var kvp in scoresObj)
            {
                int levelNumber;
                // Strips a leading '+' before parsing, so "+3" becomes level 3. A key that still
                // fails to parse gives 0, because TryParse sets its out value to 0.
                int.TryParse(kvp.Key.TrimStart('+'), out levelNumber);
                int levelScore = (int)kvp.Value.Long;
                info.levelScores.Add(levelNumber, levelScore);
            }
        }
        return info;
    }
}
