/*
 * Helpers for choosing, switching and formatting text in the current language. SetLanguage writes
 * LanguageConfig's text and audio language, and TrySetLanguage, ChangeLanguage and
 * CustomLocalization.SetLanguage route through it. ChangeLanguage also updates
 * Localization.language and then raises UpdateLanguageCallback. The allowed-language scans walk
 * Language in enum order, skip None and All, and leave each test to
 * LanguageConfig.IsLanguageAllowed. The formatting helpers look up keys with Localization.Get, and
 * GetUnits picks one of three plural forms of a unit word.
 */
using UnityEngine;

using System;

public static class LanguageUtils
{
    public static Action UpdateLanguageCallback;

    public static DictionaryFixed<Language, string> ShortName = new DictionaryFixed<Language, string>
	{
		{Language.English, "en"},
		{Language.Russian, "ru"},
		{Language.Latvian, "lv"},
		{Language.French, "fr"},
		{Language.Chinese, "zh"},
		{Language.Spanish, "es"},
		{Language.Japanese, "ja"},
		{Language.Korean, "ko"},
		{Language.Dutch, "nl"},
		{Language.German, "de"}
	};

	//default behaviour = English, or first allowed language
	public static string GetFirstAllowedLanguageString()
	{
		return GetFirstAllowedLanguage().ToString();
	}

	public static Language GetFirstAllowedLanguage()
	{
		// Enum.GetValues returns members in ascending value order, so the lowest-valued allowed
		// language wins; if none is allowed, English is returned even though it failed the check.
		foreach (var value in Enum.GetValues(typeof(Language)))
		{
			var language = (Language)value;

			if (LanguageConfig.IsLanguageAllowed(language) && language != Language.None && language != Language.All)
			{
				return language;
			}
		}

		return Language.English;
	}

	public static int GetAllowedLanguagesCount()
	{
		int count = 0;

		foreach (var value in Enum.GetValues(typeof(Language)))
		{
			var lang = (Language)value;

			var allowed = LanguageConfig.IsLanguageAllowed(lang);
			var notNone = lang != Language.None;
			var notAll =  lang != Language.All;

			if (allowed && notNone && notAll)
			{
				count++;
			}
		}

		return count;
	}


    /// <summary>
    /// The format argument is a localization key, not a format string; its translation is formatted
    /// with args and ended with a bare \n.
    /// </summary>
    public static void AppendLocalizeFormatLine(this System.Text.StringBuilder sb, string format, params object[] args)
    {
        sb.AppendFormat(Localization.Get(format), args);
        sb.Append("\n");
    }

    public static string LocalizeFormat(string key, params object[] args)
    {
        return string.Format(Localization.Get(key), args);
    }

	public static string ToFullStringTime(float totalSeconds)
	{
		// Worked example: 3725 s gives hours 1, minutes 125 / 60 = 2 and seconds 5, producing "1 "
		// + HoursNom, " 2 " + MinutesGen and " 5 " + SecondsPlu; fractional seconds are truncated.
		int hours = (int)(totalSeconds / 60 / 60);
		int minutes = (int)((totalSeconds % 3600) / 60);
		int seconds = (int)((totalSeconds % 60));

		if (hours > 0)
		{
			return (GetUnits(hours, hours.ToString(), "Hours", "{0} {1}") +
				(minutes > 0 ? GetUnits(minutes, "Minutes", " {0} {1}") : string.Empty) +
				(seconds > 0 ? GetUnits(seconds, "Seconds", " {0} {1}") : string.Empty)).Trim();
		}
		else if (minutes > 0)
		{
			return
				GetUnits(minutes, "Minutes", "{0} {1}") +
				(seconds > 0 ? GetUnits(seconds, "Seconds", " {0} {1}") : string.Empty);
		}
		else
		{
			// Zero seconds still prints, as "0" with the Plu form, because 0 % 10 matches neither
			// earlier case.
			return GetUnits(seconds, seconds.ToString(), "Seconds", "{0} {1}");
		}
	}

	public static string GetUnits(int count, string key, string format = null)
	{
		return GetUnits(count, count.ToString(), key, format);
	}

	public static string GetUnits(int count, string countText, string key, string format)
	{
		string one = Localization.Get(key + "Nom");
		string less = Localization.Get(key + "Gen");
		string more = Localization.Get(key + "Plu");

		// A count ending in 1 but not 11 takes Nom (1, 21), one ending in 2 to 4 outside 12 to 14
		// takes Gen (2, 23), and everything else takes Plu (5, 11, 12). Negative counts have
		// negative remainders and always fall to Plu.
		string result = (count % 10 == 1 && count % 100 != 11 ? one : ( count % 10 >= 2 && count % 10 <= 4 && (count % 100 < 10 || count % 100 >= 20) ? less : more ) );

		if (!string.IsNullOrEmpty(format))
		{
			// {0} receives countText and {1} receives the chosen unit word.
			result = string.Format(format, countText, result);
		}

		return result;
	}

	public static void SetLanguage(Language lang)
	{
		LanguageConfig.CurrentLanguage = lang;
		LanguageConfig.CurrentAudioLanguage = lang;

		//fallback to avoid some audio tests:
		while (LanguageConfig.CurrentAudioLanguage != Language.None && !LanguageConfig.AudioLanguages.Contains(LanguageConfig.CurrentAudioLanguage))
		{
			// Example: French is not in AudioLanguages, so it steps to English, which is, and the
			// loop stops; Russian stays Russian.
			LanguageConfig.CurrentAudioLanguage = LanguageConfig.AudioFallback[LanguageConfig.CurrentAudioLanguage];
		}
	}

	public static void TrySetLanguage(string lang, Language defaultLanguage)
	{
		// Only the listed codes are recognized; any other string, including null, applies
		// defaultLanguage, and no allowed-language check is made.
		switch (lang)
		{
			case "en_US":
			case "en_GB":
			case "en":
				SetLanguage(Language.English);
				break;
			case "lv_LV":
			case "lv":
				SetLanguage(Language.Latvian);
				break;
			case "ru_RU":
			case "ru":
				SetLanguage(Language.Russian);
				break;
			case "fr_FR":
			case "fr":
				SetLanguage(Language.French);
				break;
			case "nl_NL":
			case "nl_BE":
			case "nl":
				SetLanguage(Language.Dutch);
				break;
			case "de_DE":
			case "de":
				SetLanguage(Language.German);
				break;
			default:
				SetLanguage(defaultLanguage);
				break;
		}
	}

	public static void ChangeLanguage(string language = null)
	{
		var langList = Enum.GetValues(typeof(Language));

		// With no argument this cycles to the next allowed language with a higher enum value than
		// the current one, and otherwise wraps to the first allowed one.
		if (language == null)
		{
			foreach (var value in langList)
			{
				var lang = (Language)value;
				if (LanguageConfig.IsLanguageAllowed(lang) && lang != Language.None && lang != Language.All && lang > LanguageConfig.CurrentLanguage)
				{
					language = lang.ToString();
					break;
				}
			}
		}

		if (language == null)
		{
			foreach (var value in langList)
			{
				var lang = (Language)value;
				if (LanguageConfig.IsLanguageAllowed(lang) && lang != Language.None && lang != Language.All)
				{
					language = lang.ToString();
					break;
				}
			}
		}


		// If nothing was allowed, language is still null and Enum.Parse throws; the error is
		// logged and both Localization.language and LanguageConfig keep their values.
		try
		{
			var lang = (Language)Enum.Parse(typeof(Language), language);
			Localization.language = language;
			SetLanguage(lang);
		}
		catch (System.Exception e)
		{
			Logger.LogError(e.ToString());
		}

		// Invoked without a null check and even after a failed parse, so a subscriber must be
		// assigned before ChangeLanguage runs.
		UpdateLanguageCallback.Invoke();
	}
}
