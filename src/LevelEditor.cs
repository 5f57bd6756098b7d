using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The editor scene. With ScenesLogic.editorLevels null it draws the level editor on the chosen
/// level and saves the level into the data folder at every change and on leaving (the item grids
/// have no save of their own); otherwise it lists the saved levels (false: unchecked, true:
/// checked) to play.
/// </summary>
public class LevelEditor : MonoBehaviour
{
	private GamePrefabs prefabs;
	private List<LevelConfig> levels;
	private LevelConfig level;

	void Start()
	{
		prefabs = GetComponent<GamePrefabs>();
		levels = ScenesLogic.editorLevels == null ? new List<LevelConfig>(LevelConfig.LoadAll()) : ServerLevels.Load(ScenesLogic.editorLevels.Value);
		if (ScenesLogic.editorLevels == null)
		{
			// The levels made with New are edited here and played from the saved list, not the campaigns.
			levels.AddRange(ServerLevels.Load(false).FindAll(saved => !levels.Exists(l => l.name == saved.name)));
		}
		level = levels.Contains(The.level) || levels.Count == 0 ? The.level : levels[0];
	}

	void OnGUI()
	{
		if (levels == null)
		{
			return;
		}
		GUILayout.BeginHorizontal();
		if (GUILayout.Button(Localization.Get("Menu")))
		{
			if (ScenesLogic.editorLevels == null)
			{
				Save();
			}
			ScenesLogic.LoadMenu();
		}
		if (ScenesLogic.editorLevels != null)
		{
			foreach (var saved in levels)
			{
				if (GUILayout.Button(saved.name))
				{
					Play(saved);
				}
			}
			GUILayout.EndHorizontal();
			return;
		}
		var names = levels.ConvertAll(l => l.name).ToArray();
		int index = levels.IndexOf(level);
		int chosen = GUILayout.SelectionGrid(index, names, names.Length);
		if (chosen != index)
		{
			level = levels[chosen];
		}
		if (GUILayout.Button(Localization.Get("New")))
		{
			level = EditorGui.CreateNewLevel(9, 9);
			level.name = "Custom" + levels.Count;
			level.gameObject.SetActive(false);
			DontDestroyOnLoad(level.gameObject);
			levels.Add(level);
			Save();
		}
		if (GUILayout.Button(Localization.Get("Play")))
		{
			Save();
			Play(level);
		}
		if (ServerLevels.admin && GUILayout.Button(Localization.Get("Check")))
		{
			ServerLevels.Save(level, true);
		}
		GUILayout.EndHorizontal();
		if (level != null)
		{
			Fit();
			EditorGui.OnLevelChanged(level);
			EditorGui.DrawEditor(level, new Vector2(Screen.width, Screen.height), go => new Texture2D(70, 70) { name = go.name }, prefabs, Save, 30, null);
		}
	}

	/// <summary>
	/// Pads the stored board to the window, which the options and shifts may enlarge; the option
	/// fields need texts.
	/// </summary>
	void Fit()
	{
		level.author = level.author ?? "";
		level.authorEmail = level.authorEmail ?? "";
		level.description = level.description ?? "";
		while (level.rows.Count < level.numberOfRows + level.offsetY)
		{
			level.rows.Add(new Row());
		}
		foreach (var row in level.rows)
		{
			while (row.cells.Count < level.numberOfColumns + level.offsetX)
			{
				row.cells.Add(LevelConfigBoard.GetDefaultCell());
			}
		}
	}

	void Save()
	{
		ServerLevels.Save(level);
	}

	void Play(LevelConfig played)
	{
		ScenesLogic.LoadLevel(played);
	}
}
