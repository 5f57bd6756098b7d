/*
 * Sorts the level list and, once per run, registers each level with its campaign. Check adds the
 * levels only while the static levelsFilled flag is false, then refreshes star listeners and sets
 * the flag, so later calls from this or any other instance do nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[ExecuteInEditMode]
public class AllLevels : MonoBehaviour {
	public List<LevelConfig> Levels;
	public static bool levelsFilled = false;

	void Awake() {
		SortLevels ();
	}

	internal void Check() {
		GlobalSetup.CheckProjectSettings ();
		if (!levelsFilled) {
			SortLevels ();
			foreach (LevelConfig level in Levels) {
				if (level != null) {
					CampaignSetup.Campaigns[level.Campaign].Levels.Add(level);
				} else {
					UnityEngine.Debug.LogError("Level null in " + transform.name);
				}
			}
			GuiBase.UpdateResourceListeners(ResourceType.Star, "Updating stars on filled Campaign Levels");
			levelsFilled = true;
		}
	}
	
	internal void Cheats() {
		GlobalLogic.Cheats();
		if (!GlobalSetup.cheats) return;
		if (Utils.GetKeyDown (UnityEngine.KeyCode.F6, false, false, false)) {
			Saves.SaveProgress();
		}
	}

	private static Comparison<LevelConfig> fx = null;

	public void SortLevels() {
		// Nulls go last; the rest order by campaign, then index: two levels of one campaign with
		// indexes 2 and 5 compare as 2 - 5 = -3, so index 2 comes first.
		Levels.Sort (delegate(LevelConfig config1, LevelConfig config2) {
			if (config1 == null && config2 == null) return 0;
			if (config1 == null) return 1;
			if (config2 == null) return -1;
			if (config1.Campaign != config2.Campaign) {
				return config1.Campaign - config2.Campaign;
			}
			return config1.Index - config2.Index;
		});

		// Takes the largest IndexTotal, then logs an error for each number from 1 up to it that no
		// level has: with totals 1, 2 and 4, index 3 is reported.
		int indexesCount = 0;
		foreach(LevelConfig level in Levels) {
			if (level != null && indexesCount < level.IndexTotal) {
				indexesCount = level.IndexTotal;
			}
		}
		for (int i = 1; i <= indexesCount; i++) {
			bool found = false;
			foreach(LevelConfig level in Levels) {
				if (level != null && level.IndexTotal == i) {
					found = true;
				}
			}
			if (!found) {
				UnityEngine.Debug.LogError("Level with index " + i + " not found in AllLevels");
			}
		}
	}
}
