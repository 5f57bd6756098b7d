using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// One level: its board (rows of cell configs), tutorial masks, limits, star scores, win condition
/// and targets. The shipped levels are read from the text asset Resources/Levels (a JSON array,
/// one object per level, keys named like the public fields below).
/// </summary>
public class LevelConfig : MonoBehaviour
{
	public Campaign Campaign;
	public int Index;
	public int IndexTotal;

	public int numberOfRows;
	public int numberOfColumns;
	public List<Row> rows = new List<Row>();
	/// <summary>
	/// Where the board's window starts in the stored rows and cells (the editor's shifts move it).
	/// </summary>
	public int offsetX;
	public int offsetY;
	public List<TutorialStep> tutorial = new List<TutorialStep>();

	public int MoveLimit;
	public int TimeLimit;
	public int numberOfColours = 5;
	public int TargetScore;
	public int TargetScore2;
	public int TargetScore3;
	public float addTimeForEveryMove;
	public float ChocolateSpawnDelay;
	public WinCondition WinCondition;
	public List<ItemCount> TargetCandies = new List<ItemCount>();
	public List<ItemGeneratorConfig> ItemGenerator = new List<ItemGeneratorConfig>();
	public string author;
	public string authorEmail;
	public string description;

	public string Name
	{
		get { return name; }
	}

	public string FullName
	{
		get { return string.Format("{0} {1}", Campaign, name); }
	}

	public int MaxSize
	{
		get { return Math.Max(numberOfRows, numberOfColumns); }
	}

	/// <summary>
	/// Chocolate spreads every ChocolateSpawnDelay seconds instead of once per move.
	/// </summary>
	public bool IsChocolateTimer
	{
		get { return ChocolateSpawnDelay > 0; }
	}

	/// <summary>
	/// Null off the board.
	/// </summary>
	public CellConfig GetCell(int column, int row)
	{
		column += offsetX;
		row += offsetY;
		if (row < 0 || row >= rows.Count || column < 0 || rows[row] == null || column >= rows[row].cells.Count)
		{
			return null;
		}
		return rows[row].cells[column];
	}

	public bool FitTarget(CandyObject candy)
	{
		foreach (var target in TargetCandies)
		{
			if (candy.Fit(target))
			{
				return true;
			}
		}
		return false;
	}

	public int GetNeededScoreFor(int stars)
	{
		switch (stars)
		{
			case 1:
				return TargetScore;
			case 2:
				return TargetScore2;
			default:
				return TargetScore3;
		}
	}

	public Race GetRace()
	{
		CampaignConfig config;
		if (CampaignSetup.Campaigns.TryGetValue(Campaign, out config))
		{
			return config.Race;
		}
		return Race.None;
	}

	//--------------------------------------------------------------------------
	// texts
	//--------------------------------------------------------------------------

	/// <summary>
	/// "Target" + condition, with the count of the goal (score, or the number of items to collect or clear).
	/// </summary>
	public string GetShortTargetText()
	{
		return string.Format(Localization.Get("Target" + WinCondition), GetTargetNumber());
	}

	public string GetTargetText()
	{
		return GetShortTargetText();
	}

	/// <summary>
	/// The goal plus the limit: "in N moves" or "in N seconds".
	/// </summary>
	public string GetFullTargetText()
	{
		string limit = TimeLimit > 0 ?
			string.Format(Localization.Get("TargetTimeLimit"), TimeLimit) :
			string.Format(Localization.Get("TargetMoveLimit"), MoveLimit);
		return GetShortTargetText() + " " + limit;
	}

	public string GetLostTargetText(LostCondition condition)
	{
		return Localization.Get("Lost" + condition) + " " + GetShortTargetText();
	}

	private int GetTargetNumber()
	{
		if (WinCondition == WinCondition.CollectTargetItems)
		{
			int count = 0;
			foreach (var target in TargetCandies)
			{
				count += target.Count;
			}
			return count;
		}
		if (WinCondition == WinCondition.Score)
		{
			return TargetScore;
		}
		// The jellies (moving ones too), chocolates or cakes that the level starts with.
		int items = 0;
		for (int row = 0; row < numberOfRows; row++)
		{
			for (int column = 0; column < numberOfColumns; column++)
			{
				CellConfig cell = GetCell(column, row);
				if (cell != null && cell.isAvalable && (WinCondition == WinCondition.ClearCakes ? cell.startItem == ItemKind.Cake :
					WinCondition == WinCondition.ClearChocolate ? cell.cellKind == CellKind.Chocolate : cell.cellKind != CellKind.Normal && cell.cellKind != CellKind.Chocolate))
				{
					items++;
				}
			}
		}
		return items;
	}

	//--------------------------------------------------------------------------
	// loading
	//--------------------------------------------------------------------------

	private static List<LevelConfig> loaded;

	/// <summary>
	/// One LevelConfig object per entry of the text asset Resources/Levels, made once and kept
	/// hidden across scene loads, as the engine keeps a prefab.
	/// </summary>
	public static List<LevelConfig> LoadAll()
	{
		if (loaded != null && loaded.TrueForAll(l => l != null))
		{
			return loaded;
		}
		var result = loaded = new List<LevelConfig>();
		var asset = Resources.Load("Levels", typeof(TextAsset)) as TextAsset;
		if (asset == null)
		{
			Debug.LogError("Resources/Levels not found");
			return result;
		}
		using (var doc = JsonDocument.Parse(asset.text))
		{
			foreach (var entry in doc.RootElement.EnumerateArray())
			{
				result.Add(FromJson(entry));
			}
		}
		ServerLevels.Overlay(result);
		return result;
	}

	public static LevelConfig FromJson(JsonElement json)
	{
		var go = new GameObject(json.TryGetProperty("name", out var levelName) ? levelName.GetString() : "Level");
		go.SetActive(false);
		DontDestroyOnLoad(go);
		var level = go.AddComponent<LevelConfig>();
		Fill(level, json);
		return level;
	}

	/// <summary>
	/// Sets the public fields named in the JSON object; enums take their name or their number.
	/// </summary>
	private static void Fill(object target, JsonElement json)
	{
		foreach (var property in json.EnumerateObject())
		{
			var field = target.GetType().GetField(property.Name, BindingFlags.Public | BindingFlags.Instance);
			if (field != null)
			{
				field.SetValue(target, Read(field.FieldType, property.Value));
			}
		}
	}

	private static object Read(Type type, JsonElement json)
	{
		if (json.ValueKind == JsonValueKind.Null)
		{
			return null;
		}
		if (type.IsEnum)
		{
			return json.ValueKind == JsonValueKind.String ? Enum.Parse(type, json.GetString()) : Enum.ToObject(type, json.GetInt32());
		}
		if (type == typeof(int))
		{
			return json.GetInt32();
		}
		if (type == typeof(float))
		{
			return json.GetSingle();
		}
		if (type == typeof(bool))
		{
			return json.GetBoolean();
		}
		if (type == typeof(string))
		{
			return json.GetString();
		}
		if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
		{
			var list = (IList)Activator.CreateInstance(type);
			foreach (var item in json.EnumerateArray())
			{
				list.Add(Read(type.GetGenericArguments()[0], item));
			}
			return list;
		}
		var result = Activator.CreateInstance(type);
		Fill(result, json);
		return result;
	}
}
