/*
 * Packs a client id and a batch of GameStat events into one JSON object tagged "GameUpdate", with
 * the events in a "stats" array.
 */
using System.Collections.Generic;
using Boomlagoon.JSON;

public class GameUpdate : RequestDecoder<GameUpdate>
{
    public string clientid;
    public List<GameStat> stats;

    public GameUpdate()
    {
    }

    public GameUpdate(List<GameStat> requests, string id, string processor, string device, string clientid)
    {
        this.clientid = clientid;
        // Copies the list, so later changes to the caller's list do not change this batch. The
        // GameStat objects themselves are shared.
        stats = new List<GameStat>(requests.Count);
        for (int index = 0; index < requests.Count; index++)
        {
            stats.Add(requests[index]);
        }
    }
    
    override public string Serialize()
    {
        return SerializeJson().ToString();
    }

    new public JsonObject SerializeJson()
    {
        JsonObject gameUpdate = new JsonObject
        {
            {"_t", "GameUpdate"},
            {"clientid", clientid},
        };
        if (stats != null)
        {
            JSONArray jsonStats = new JSONArray();
            foreach (var stat in stats)
            {
                if (jsonStats != null)
                {
                    // SerializeJson is virtual, so each ErrorEvent writes its own tag and error
                    // fields.
                    jsonStats.Add(stat.SerializeJson());
                }
            }
            gameUpdate.Add("stats", jsonStats);
        }
        return gameUpdate;
    }
}
