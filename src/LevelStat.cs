/*
 * A per-level result event holding the score, stars, win flag, completion flag, boosters used, a
 * comment and a combined raw string. It serializes these with the common GameStat fields under
 * "_t" = "LevelStat".
 */
using Boomlagoon.JSON;

public class LevelStat : GameStat
{
    public int score;
    public int stars;
    public string raw;
    public string comment;
    public bool win;
    public bool wasCompleted;
    public int usedBoosters;

    public LevelStat()
    {
    }


    public override string Serialize()
    {
        return SerializeJson().ToString();
    }

    public override JsonObject SerializeJson()
    {
        return new JsonObject
        {
            { "_t","LevelStat" },
            { "score",score },
            { "stars",stars },
            { "raw",raw },
            { "comment",comment },
            { "win",win },
            { "wasCompleted",wasCompleted },
            { "usedBoosters",usedBoosters },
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
    /// Unlike the other reports here, this one checks neither the statistic level nor
    /// statisticEnabled, and it calls Flush instead of Apply.
    /// </summary>
    public static void CollectLevelStat(int score, int stars, string comment, bool win, bool wasCompleted, int usedBoosters)
    {
        var stat = new LevelStat
        {
            score = score,
            stars = stars,
            comment = comment,
            win = win,
            wasCompleted = wasCompleted,
            usedBoosters = usedBoosters,
            raw = string.Format("{2}/{0}/{1}", The.level.Name, win ? "win" + stars : "lose" + comment, The.config != null ? The.config.bundleID : "Unknown")
        };
        StatisticCollector.Add(stat);
        StatisticCollector.Flush();
    }
}
