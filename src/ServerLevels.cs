using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// The levels made in the editor, kept in the player's data folder in the format of
/// Resources/Levels: Levels.json holds every saved level (unchecked), CheckedLevels.json the ones
/// an admin has checked. Admins (setting LEVELS_ADMIN=1) get the editor's Tutorial and Special
/// modes.
/// </summary>
public static class ServerLevels
{
	public static bool admin = Environment.GetEnvironmentVariable("LEVELS_ADMIN") == "1";

	public static string GetPath(bool checkedLevels)
	{
		return Path.Combine(Application.dataPath, checkedLevels ? "CheckedLevels.json" : "Levels.json");
	}

	/// <summary>
	/// The saved levels of one list, in the order they were first saved.
	/// </summary>
	public static List<LevelConfig> Load(bool checkedLevels)
	{
		var result = new List<LevelConfig>();
		foreach (var entry in Read(GetPath(checkedLevels)))
		{
			result.Add(LevelConfig.FromJson(entry));
		}
		return result;
	}

	/// <summary>
	/// Saved levels replace the loaded ones of the same name; new ones stay in the saved list only.
	/// </summary>
	public static void Overlay(List<LevelConfig> levels)
	{
		foreach (var entry in Read(GetPath(false)))
		{
			int index = levels.FindIndex(l => l.name == entry.GetProperty("name").GetString());
			if (index >= 0)
			{
				UnityEngine.Object.Destroy(levels[index].gameObject);
				levels[index] = LevelConfig.FromJson(entry);
			}
		}
	}

	/// <summary>
	/// Writes the level into its list, in place of the saved level of the same name.
	/// </summary>
	public static void Save(LevelConfig level, bool checkedLevels = false)
	{
		string path = GetPath(checkedLevels);
		var entries = Read(path);
		Directory.CreateDirectory(Path.GetDirectoryName(path));
		using (var stream = File.Create(path))
		using (var writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = true }))
		{
			writer.WriteStartArray();
			bool written = false;
			foreach (var entry in entries)
			{
				if (entry.TryGetProperty("name", out var name) && name.GetString() == level.name)
				{
					written = true;
					WriteLevel(writer, level);
				}
				else
				{
					entry.WriteTo(writer);
				}
			}
			if (!written)
			{
				WriteLevel(writer, level);
			}
			writer.WriteEndArray();
		}
		Debug.Log("Level " + level.name + " saved to " + path);
	}

	private static List<JsonElement> Read(string path)
	{
		var result = new List<JsonElement>();
		if (File.Exists(path))
		{
			using (var doc = JsonDocument.Parse(File.ReadAllText(path)))
			{
				foreach (var entry in doc.RootElement.EnumerateArray())
				{
					result.Add(entry.Clone());
				}
			}
		}
		return result;
	}

	private static void WriteLevel(Utf8JsonWriter writer, LevelConfig level)
	{
		writer.WriteStartObject();
		writer.WriteString("name", level.name);
		WriteFields(writer, level, typeof(LevelConfig).GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly));
		writer.WriteEndObject();
	}

	private static void WriteFields(Utf8JsonWriter writer, object target, FieldInfo[] fields)
	{
		foreach (var field in fields)
		{
			var value = field.GetValue(target);
			if (value != null && !(value is UnityEngine.Object))
			{
				writer.WritePropertyName(field.Name);
				WriteValue(writer, value);
			}
		}
	}

	private static void WriteValue(Utf8JsonWriter writer, object value)
	{
		if (value == null)
		{
			writer.WriteNullValue();
		}
		else if (value is Enum || value is string)
		{
			writer.WriteStringValue(value.ToString());
		}
		else if (value is bool)
		{
			writer.WriteBooleanValue((bool)value);
		}
		else if (value is int)
		{
			writer.WriteNumberValue((int)value);
		}
		else if (value is float)
		{
			writer.WriteNumberValue((float)value);
		}
		else if (value is IList)
		{
			writer.WriteStartArray();
			foreach (var item in (IList)value)
			{
				WriteValue(writer, item);
			}
			writer.WriteEndArray();
		}
		else
		{
			writer.WriteStartObject();
			WriteFields(writer, value, value.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance));
			writer.WriteEndObject();
		}
	}
}
