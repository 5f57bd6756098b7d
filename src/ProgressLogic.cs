/// <summary>
/// The rules over the saved progress: level results and which levels count as completed.
/// </summary>
public static class ProgressLogic
{
	/// <summary>
	/// Keeps the best score of a won level in The.progress and saves it on this device.
	/// </summary>
	public static void SaveLevelResult(LevelConfig level, int score)
	{
		Saves.CheckProgress();
		var campaign = The.progress.GetCampaignProgress(level.Campaign);
		pint best;
		if (!campaign.LevelScores.TryGetValue(level.Index, out best) || best < score)
		{
			campaign.LevelScores[level.Index] = score;
		}
		Saves.SaveProgress();
		GuiBase.UpdateResourceListeners(ResourceType.Star, "Level result saved");
	}

	/// <summary>
	/// Levels with a best score above 0, over all campaigns; 0 for no progress.
	/// </summary>
	public static int GetTotalCompletedLevelsCount(Progress progress)
	{
		if (progress == null || progress.ProgressByCampaign == null)
			return 0;
		int count = 0;
		foreach (var campaign in progress.ProgressByCampaign.Values)
		{
			if (campaign == null)
				continue;
			foreach (var score in campaign.LevelScores.Values)
			{
				if (score > 0)
					count++;
			}
		}
		return count;
	}
}
