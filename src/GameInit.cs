/*
 * A "game_start" statistic event. It records the login token, the local and remote save hashes,
 * the diamond count and details of the device and language, and serializes them with the common
 * GameStat fields under "_t" = "GameInit". PlayerAuthorized builds one and passes it to
 * StatisticCollector.
 */
using Boomlagoon.JSON;
using UnityEngine;

public class GameInit : GameStat
{
    public string token;
    public string localSaveHash;
    public string remoteSaveHash;
    public int diamonds;

    public string id;
    public string processor;
    public string device;
    public string gpu;
    public string language;
    public string version;
    public string deviceId;

    public bool wwwFallback;

    public GameInit()
        : base()
    {
    }

    public GameInit(string token, string localSaveHash, string remoteSaveHash, int diamonds, string language, string platform): base(0)
    {
        // The event name is assigned here, after base(0).
        this.evnt = "game_start";

        // id and deviceId both take GlobalSetup.deviceID. version and wwwFallback are not set in
        // this constructor, so they serialize as null and false unless assigned after
        // construction.
        this.id = GlobalSetup.deviceID;
        this.processor = SystemInfo.processorType;
        this.device = SystemInfo.deviceName;
        this.gpu = SystemInfo.graphicsDeviceName;
        this.language = language;
        this.platform = platform;
        this.deviceId = GlobalSetup.deviceID;
        this.token = token;
        this.localSaveHash = localSaveHash;
        this.remoteSaveHash = remoteSaveHash;
        this.diamonds = diamonds;
    }


    public override string Serialize()
    {
        return SerializeJson().ToString();
    }
    public override JsonObject SerializeJson()
    {
        return new JsonObject
        {
            { "_t","GameInit" },
            { "token",token },
            { "localSaveHash",localSaveHash },
            { "remoteSaveHash",remoteSaveHash },
            { "diamonds",diamonds },
            { "id",id },
            { "processor",processor },
            { "device",device },
            { "gpu",gpu },
            { "language",language },
            { "version",version },
            { "deviceId",deviceId },
            { "wwwFallback",wwwFallback },
            { "evnt",evnt },
            { "levelName",levelName },
            { "time",time },
            { "date",date },
            { "sceneTime",sceneTime },
            { "platform",platform },
            { "rubies",rubies }
        };
    }

    /// <summary>
    /// Sends nothing when the configured statistic level is below Begin or statistics are disabled.
    /// A null currentAuth is reported with the token "unauthorized". Apply is called right after
    /// Add.
    /// </summary>
    public static void PlayerAuthorized(AuthData currentAuth, SaveProgressState saveState, int diamonds, string platform)
    {
        if (StatisticsSetup.levelOfStatistic < (int)StatisticLevel.Begin)
        {
            return;
        }
        if (StatisticsSetup.statisticEnabled)
        {
            StatisticCollector.Add(new GameInit(currentAuth != null ? currentAuth.loginToken : "unauthorized", saveState.localSaveHash, saveState.remoteSaveHash, diamonds, Localization.language, platform));
            StatisticCollector.Apply();
        }
    }
}
