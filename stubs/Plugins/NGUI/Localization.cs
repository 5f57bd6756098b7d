// Stand-in for NGUI's Localization (with the game's language hooks): texts by key from Resources/Localization.csv, one column per language.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public static class Localization
{
	/// <summary>
	/// The game's choice of the first language, given the table's languages.
	/// </summary>
	public delegate string DetectLanguage(string[] knownLanguages);

	/// <summary>
	/// Told of each language change; returns the language that is in effect.
	/// </summary>
	public delegate string UpdateLanguage(string language);

	private static DetectLanguage mDetect;

	/// <summary>
	/// Set by the game as a scene starts; the next read of language chooses afresh through it.
	/// </summary>
	public static DetectLanguage detectLanguage
	{
		get { return mDetect; }
		set
		{
			mDetect = value;
			mChosen = false;
		}
	}
	public static UpdateLanguage updateLanguage;

	private static bool mLoaded;
	private static string[] mLanguages;
	private static readonly Dictionary<string, string[]> mDictionary = new Dictionary<string, string[]>();
	private static string mLanguage;
	private static int mColumn = -1;
	private static bool mChosen;
	private static bool mDetecting;

	/// <summary>
	/// The languages of the table's header (null when there is no table).
	/// </summary>
	public static string[] knownLanguages
	{
		get
		{
			Load();
			return mLanguages;
		}
	}

	/// <summary>
	/// Read first, it is chosen: by detectLanguage when the game has set it, else the saved
	/// "Language" preference or the table's first language. Setting a language of the table
	/// switches the column, saves the preference and tells updateLanguage; a language the table
	/// lacks is ignored (with no table at all it is only remembered).
	/// </summary>
	public static string language
	{
		get
		{
			if (!mChosen && !mDetecting && (mLanguage == null || detectLanguage != null))
			{
				Load();
				mDetecting = true;
				try
				{
					string first = mLanguages != null && mLanguages.Length > 0 ? mLanguages[0] : "English";
					string chosen = detectLanguage != null ? detectLanguage(mLanguages) : PlayerPrefs.GetString("Language", first);
					mChosen = detectLanguage != null;
					Select(chosen, mChosen);
					if (mLanguage == null)
					{
						Select(first, mChosen);
					}
				}
				finally
				{
					mDetecting = false;
				}
			}
			return mLanguage;
		}
		set
		{
			mChosen = true;
			if (value != mLanguage)
			{
				Select(value);
			}
		}
	}

	/// <summary>
	/// A choice made before the game has set its detector is not saved as the player's.
	/// </summary>
	private static void Select(string value, bool save = true)
	{
		Load();
		if (string.IsNullOrEmpty(value))
		{
			return;
		}
		int column = mLanguages != null ? System.Array.IndexOf(mLanguages, value) : -1;
		if (column < 0 && mLanguages != null && mLanguages.Length > 0)
		{
			return;
		}
		bool changed = mLanguage != null && mLanguage != value;
		mLanguage = value;
		mColumn = column;
		if (save)
		{
			PlayerPrefs.SetString("Language", value);
		}
		if (updateLanguage != null)
		{
			string effective = updateLanguage(value);
			int effectiveColumn = mLanguages != null ? System.Array.IndexOf(mLanguages, effective) : -1;
			if (effectiveColumn >= 0 && effective != value)
			{
				mLanguage = effective;
				mColumn = effectiveColumn;
				PlayerPrefs.SetString("Language", effective);
			}
		}
		if (changed)
		{
			// As NGUI broadcasts OnLocalize: the localized labels take the new language.
			foreach (UILocalize loc in Object.FindObjectsOfType<UILocalize>())
			{
				loc.OnLocalize();
			}
		}
	}

	/// <summary>
	/// The text for key in the current language (its first language's text when that cell is
	/// empty); a key the table lacks gives the key itself.
	/// </summary>
	public static string Get(string key)
	{
		if (key == null)
		{
			return null;
		}
		string current = language;
		string[] values;
		if (!mDictionary.TryGetValue(key, out values))
		{
			return key;
		}
		string text = mColumn >= 0 && mColumn < values.Length ? values[mColumn] : null;
		if (string.IsNullOrEmpty(text))
		{
			text = values.Length > 0 ? values[0] : key;
		}
		return text;
	}

	private static void Load()
	{
		if (mLoaded)
		{
			return;
		}
		mLoaded = true;
		TextAsset asset = Resources.Load("Localization", typeof(TextAsset)) as TextAsset;
		if (asset == null || string.IsNullOrEmpty(asset.text))
		{
			return;
		}
		List<List<string>> rows = ReadCsv(asset.text.TrimStart('\uFEFF'));
		if (rows.Count == 0 || rows[0].Count < 2)
		{
			return;
		}
		mLanguages = rows[0].GetRange(1, rows[0].Count - 1).ToArray();
		for (int i = 1; i < rows.Count; i++)
		{
			List<string> row = rows[i];
			if (row.Count < 2 || string.IsNullOrEmpty(row[0]) || mDictionary.ContainsKey(row[0]))
			{
				continue;
			}
			string[] values = new string[mLanguages.Length];
			for (int j = 0; j < values.Length; j++)
			{
				values[j] = j + 1 < row.Count ? row[j + 1].Replace("\\n", "\n") : "";
			}
			mDictionary.Add(row[0], values);
		}
	}

	/// <summary>
	/// Comma-separated rows; a quoted field may hold commas, line breaks and doubled quotes.
	/// </summary>
	private static List<List<string>> ReadCsv(string text)
	{
		List<List<string>> rows = new List<List<string>>();
		List<string> row = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		bool any = false;
		for (int i = 0; i < text.Length; i++)
		{
			char c = text[i];
			if (quoted)
			{
				if (c == '"')
				{
					if (i + 1 < text.Length && text[i + 1] == '"')
					{
						field.Append('"');
						i++;
					}
					else
					{
						quoted = false;
					}
				}
				else
				{
					field.Append(c);
				}
				continue;
			}
			switch (c)
			{
				case '"':
					quoted = true;
					any = true;
					break;
				case ',':
					row.Add(field.ToString());
					field.Length = 0;
					any = true;
					break;
				case '\r':
					break;
				case '\n':
					if (any || field.Length > 0)
					{
						row.Add(field.ToString());
						rows.Add(row);
					}
					row = new List<string>();
					field.Length = 0;
					any = false;
					break;
				default:
					field.Append(c);
					any = true;
					break;
			}
		}
		if (any || field.Length > 0)
		{
			row.Add(field.ToString());
			rows.Add(row);
		}
		return rows;
	}
}
