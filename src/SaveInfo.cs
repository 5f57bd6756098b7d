/*
 * A "save_info" statistic event that puts side by side the local save hash, the last known server
 * hash and the current server hash, together with a description and a type string. It serializes
 * them with the common GameStat fields under "_t" = "SaveInfo".
 */
using Boomlagoon.JSON;
using System;

public class SaveInfo : GameStat
{
    public string localHash;

    public string lastKnownServerHash;

    public string serverHash;

    public string description;

    public string type;

    public SaveInfo()
        : base()
    {
    }

    public SaveInfo(string localHash, string lastKnownServerHash, string serverHash, string description, string type): base("save_info")
    {
        this.localHash = localHash;
        this.lastKnownServerHash = lastKnownServerHash;
        this.serverHash = serverHash;
        this.description = description;
        this.type = type;
    }


    public override string Serialize()
    {
        return SerializeJson().ToString();
    }
    public override JsonObject SerializeJson()
    {
        return new JsonObject
        {
            { "_t","SaveInfo" },
            { "localHash",localHash },
            { "lastKnownServerHash",lastKnownServerHash },
            { "serverHash",serverHash },
            { "description",description },
            { "type",type },
            { "evnt",evnt },
            { "levelName",levelName },
            { "time",time },
            { "date",date },
            { "sceneTime",sceneTime },
            { "platform",platform },
            { "rubies",rubies }
        };
    }
    public override string ToString()
    {
        // Begins with base.ToString(), so log output shows the common GameStat fields before the
        // hash fields.
        return string.Format("{0}, LocalHash: {1}, LastKnownServerHash: {2}, ServerHash: {3}, Description: {4}, Type: {5}", base.ToString(), localHash, lastKnownServerHash, serverHash, description, type);
    }

    public static void CollectSaveInfo(string localHash, string lastKnownServerHash, string serverHash, string description, string type)
    {
        // The report is dropped below statistic level Fatal or when statistics are disabled;
        // otherwise it is built, added and applied at once.
        if (StatisticsSetup.levelOfStatistic < (int)StatisticLevel.Fatal)
        {
            return;
        }
        if (StatisticsSetup.statisticEnabled)
        {
            SaveInfo stat = new SaveInfo(localHash, lastKnownServerHash, serverHash, description, type);
            StatisticCollector.Add(stat);
            StatisticCollector.Apply();
        }
    }
}
