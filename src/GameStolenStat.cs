/*
 * A "game_stolen" statistic event carrying one domain string, serialized with the common GameStat
 * fields under "_t" = "GameStolenStat". SendGameStolen builds it and hands it to
 * StatisticCollector.
 */
using Boomlagoon.JSON;


public class GameStolenStat : GameStat
{
    public string domain;

    public GameStolenStat()
        : base()
    {
    }

    public GameStolenStat(string domain): base("game_stolen")
    {
        this.domain = domain;
    }
    public override string Serialize()
    {
        return SerializeJson().ToString();
    }
    public override JsonObject SerializeJson()
    {
        return new JsonObject
        {
            { "_t","GameStolenStat" },
            { "domain",domain },
            { "evnt",evnt },
            { "levelName",levelName },
            { "time",time },
            { "date",date },
            { "sceneTime",sceneTime },
            { "platform",platform },
            { "rubies",rubies }
        };
    }
    public static void SendGameStolen(string domain)
    {
        // The event is sent only when the statistic level is at least Fatal and statistics are
        // enabled.
        if (StatisticsSetup.levelOfStatistic < (int)StatisticLevel.Fatal)
        {
            return;
        }
        if (StatisticsSetup.statisticEnabled)
        {
            StatisticCollector.Add(new GameStolenStat(domain));
            StatisticCollector.Apply();
        }
    }
}
