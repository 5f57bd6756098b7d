using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Controller of the world map scene; GetInstance is null outside that scene. It fills the
/// campaigns' levels, fits the map to the screen, shows the next level to play, and keeps the
/// scroll bars and the map in step.
/// </summary>
public class WorldMapLogic : MonoBehaviour
{
	static WorldMapLogic instance;

	public CampaignMapUnity CampaignsMap;
	public AllLevels allLevels;
	public List<PrefabConfig> prefabConfig;
	public UIProgressBar horizontalScrollBar;
	public UIProgressBar verticalScrollBar;
	public bool scrollToLevelOnClick;
	internal bool ignoreCallbacks;
	public FriendButtonUnity friendButtonPrefab;

	public static WorldMapLogic GetInstance()
	{
		return instance;
	}

	void Awake()
	{
		instance = this;
		GlobalLogic.ResetPause();
		Saves.CheckProgress();
		if (allLevels != null)
		{
			allLevels.Check();
		}
		PrefabLibrary.Add(prefabConfig);
		if (horizontalScrollBar != null)
		{
			EventDelegate.Add(horizontalScrollBar.onChange, OnScrollBar);
		}
		if (verticalScrollBar != null)
		{
			EventDelegate.Add(verticalScrollBar.onChange, OnScrollBar);
		}
	}

	void Start()
	{
		ResizeScreen();
		if (friendButtonPrefab != null)
		{
			Friends.ShowOnMap(CampaignsMap, friendButtonPrefab);
		}
		CampaignLevelIndex next = ProgressLogic.GetMaxUnlockedLevelAndCampaign();
		foreach (LevelButtonNewUnity button in CampaignsMap.GetLevelButtonList())
		{
			if (button != null && next != null && button.campaign == next.campaign && button.levelIndex == next.levelIndex)
			{
				CampaignsMap.SetScrollAbsolute(button.transform.position);
			}
		}
	}

	void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	/// <summary>
	/// Fits the camera to the map's art at the current zoom and keeps the view inside it.
	/// </summary>
	public void ResizeScreen()
	{
		CampaignsMap.SetCollider();
		CampaignsMap.Resize();
		CampaignsMap.SetScrollAbsolute(Camera.main.transform.position);
	}

	void OnScrollBar()
	{
		if (ignoreCallbacks)
		{
			return;
		}
		CampaignsMap.SetScrollPercent(horizontalScrollBar != null ? horizontalScrollBar.value : (float?)null,
			verticalScrollBar != null ? 1f - verticalScrollBar.value : (float?)null, false);
	}

	public static void SetHorizontalScrollValue(float value)
	{
		if (instance != null && instance.horizontalScrollBar != null)
		{
			instance.horizontalScrollBar.value = value;
		}
	}

	public static void SetVerticalScrollValue(float value)
	{
		if (instance != null && instance.verticalScrollBar != null)
		{
			instance.verticalScrollBar.value = value;
		}
	}
}
