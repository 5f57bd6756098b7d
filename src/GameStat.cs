/*
 * Records one gameplay analytics event and serializes it to JSON. The string and int constructors
 * take a snapshot of the current time, scene, platform and ruby balance through FillCommon, while
 * the parameterless one leaves every field at its default. ErrorEvent adds error details under the
 * event name "error" and overrides the virtual SerializeJson, so callers holding a GameStat still
 * emit the subclass fields.
 */
using Boomlagoon.JSON;
using UnityEngine;

public class GameStat : AbstractRequest
{
    public string evnt;
    public string levelName;
    public float time;
    public string date;
    public float sceneTime;
    public string platform;
    public int rubies;

    public GameStat()
    {

    }

    /// <summary>
    /// The argument is ignored; it only selects the overload that fills the common fields without
    /// an event name.
    /// </summary>
    public GameStat(int dummy)
    {
        FillCommon();
    }

    public GameStat(string evnt)
    {
        FillCommon();
        this.evnt = evnt;
    }
    
    override public string Serialize()
    {
        return SerializeJson().ToString();
    }

    virtual public JsonObject SerializeJson()
    {
        return new JsonObject {
            {"_t", "GameStat"},
            {"evnt", evnt},
            {"levelName", levelName},
            {"time", time},
            {"date", date},
            {"sceneTime", sceneTime},
            {"platform", platform},
            {"rubies", rubies},
        };
    }

    private void FillCommon()
    {
        // Uses the local clock and the current culture, in 12-hour form with an AM/PM designator.
        date = System.DateTime.Now.ToString("dd/MM/yyyy h:mm tt");
        time = Time.realtimeSinceStartup;
        sceneTime = Time.time;
        // Uses The.level's name when it is set, otherwise the name of the loaded scene.
        levelName = The.level != null ? The.level.name : Application.loadedLevelName;
        platform = Utils.GetPlatform().ToString();
        rubies = Wealth.Get(WealthType.RUBIES);
    }

    override public string url
    {
        get
        {
            return null;
        }
    }
}

public class ErrorEvent : GameStat
{
    public string errorType;
    public string logString;
    public string stackTrace;

    public ErrorEvent()
    {
    }

    public ErrorEvent(string errorType, string logString, string stackTrace) : base("error")
    {
        this.errorType = errorType;
        this.logString = logString;
        this.stackTrace = stackTrace;
    }

    override public string Serialize()
    {
        return SerializeJson().ToString();
    }

    override public JsonObject SerializeJson()
    {
        return new JsonObject {
            {"_t", "ErrorEvent"},
            {"errorType", errorType},
            {"logString", logString},
            {"stackTrace", stackTrace},
            {"evnt", evnt},
            {"levelName", levelName},
            {"time", time},
            {"date", date},
            {"sceneTime", sceneTime},
            {"platform", platform},
            {"rubies", rubies},
        };
    }
}
