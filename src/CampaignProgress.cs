using Boomlagoon.JSON;

/// <summary>
/// Progress in one campaign, saved on this device: the best score of each level, keyed by the
/// level's Index. A level with a score above 0 is completed.
/// </summary>
public class CampaignProgress
{
	public DictionaryFixed<int, pint> LevelScores = new DictionaryFixed<int, pint>();

	public CampaignProgress()
	{
	}

	/// <summary>
	/// Scores are read with pint.Parse under the same member path that SerializeJson wrote them
	/// with, so the caller's PintHelper path must match too.
	/// </summary>
	public static CampaignProgress DeserializeJson(JsonObject source)
	{
		if (source == null)
		{
			return null;
		}
		var res = new CampaignProgress();
		PintHelper.PushMemberName("LevelScores");
		var scores = source.GetObject("LevelScores");
		if (scores != null)
		{
			foreach (var pair in scores)
			{
				int index = int.Parse(pair.Key);
				PintHelper.PushMemberName(index.ToString());
				res.LevelScores[index] = pint.Parse(pair.Value);
				PintHelper.PopMemberName();
			}
		}
		PintHelper.PopMemberName();
		return res;
	}

	public JsonObject SerializeJson()
	{
		var res = new JsonObject();
		res.Add("_t", "CampaignProgress");
		PintHelper.PushMemberName("LevelScores");
		var scores = new JsonObject();
		foreach (var pair in LevelScores)
		{
			PintHelper.PushMemberName(pair.Key.ToString());
			scores.Add(pair.Key.ToString(), pair.Value.EncryptForSave());
			PintHelper.PopMemberName();
		}
		res.Add("LevelScores", scores);
		PintHelper.PopMemberName();
		return res;
	}
}
