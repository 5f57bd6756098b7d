using UnityEngine;

/// <summary>
/// A level on the world map: the done, current or locked art, the stars won, and the level
/// number. A press goes to the map, which opens the level when it was a tap.
/// </summary>
public class LevelButtonNewUnity : MonoBehaviour
{
	public int levelIndex;
	public Campaign campaign;
	public int subLevelIndex;
	public GameObject textureOnCompleted;
	public GameObject textureOnActive;
	public UISprite icon;
	public UISprite stars;
	public UILabel label;

	/// <summary>
	/// The level of this button; null when its campaign has no such level.
	/// </summary>
	public LevelConfig currentLevel
	{
		get { return CampaignConfig.GetCampaign(campaign).GetLevelByIndex(levelIndex, false); }
	}

	public void SetLevelIndex(int index)
	{
		levelIndex = index;
		UpdateState();
	}

	void Start()
	{
		UpdateState();
	}

	/// <summary>
	/// Won: done art and its stars; open: the current art; else locked.
	/// </summary>
	public void UpdateState()
	{
		LevelConfig level = currentLevel;
		bool done = level != null && ProgressLogic.GetLevelScores(campaign, levelIndex) > 0;
		bool open = level != null && !done && ProgressLogic.IsLevelUnlocked(level);
		if (textureOnCompleted != null)
		{
			textureOnCompleted.SetActive(done);
		}
		if (textureOnActive != null)
		{
			textureOnActive.SetActive(open);
		}
		if (icon != null)
		{
			icon.spriteName = done ? "LevelMapDone" : open ? "LevelMapCurrent" : "LevelMapLocked";
		}
		if (stars != null)
		{
			stars.spriteName = "StarMap" + (done ? ProgressLogic.GetStars(level) : 0);
		}
		if (label != null)
		{
			label.text = CampaignLevelIndex.GetLevelNumber(campaign, levelIndex).ToString();
		}
	}

	void OnMouseDown()
	{
		CampaignMapUnity map = CampaignMapUnity.GetInstance();
		if (map != null)
		{
			map.OnMouseDown();
		}
	}
}
