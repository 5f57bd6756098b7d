/*
 * Holds the static language settings: the current text and audio languages, which languages are
 * allowed for text and for audio, and the audio fallback chain. IsLanguageAllowed accepts a
 * language only if it is in the allowed set, appears by enum name in Localization.knownLanguages,
 * and is in the Languages list. GetFirstKnownCsvLanguage supplies the default used when nothing is
 * allowed.
 */
using System.Collections.Generic;

public static class LanguageConfig
{
	public static Language CurrentLanguage = Language.English;	
	public static Language CurrentAudioLanguage = Language.English;	
	public static HashSet<Language> AllowedLaunguages = new HashSet<Language>
	{
		Language.English, 
		Language.Russian,
		Language.Chinese,
		Language.Latvian,
		Language.Spanish,
		Language.French,
		Language.Japanese,
		Language.Korean,
		Language.Dutch,
		Language.German
	};
	
	public static HashSet<Language> AllowedAudioLaunguages = new HashSet<Language>
	{
		Language.English,
		Language.Russian
	};

	public static List<Language> CheapAudioLanguages = new List<Language>
	{
		Language.English
	};

	/// <summary>
	/// Every entry leads to English, which maps to None, so the walk down this table in
	/// LanguageUtils.SetLanguage always ends.
	/// </summary>
	public static DictionaryFixed<Language,Language> AudioFallback = new DictionaryFixed<Language,Language>{
		{Language.English, Language.None},
		{Language.Russian, Language.English},
		{Language.Latvian, Language.English},
		{Language.French, Language.English},
		{Language.Chinese, Language.English},
		{Language.Spanish, Language.English},
		{Language.Japanese, Language.English},
		{Language.Korean, Language.English},
		{Language.Dutch, Language.English},
		{Language.German, Language.English}
	};

	/// <summary>
	/// Built from the set above during static initialization, so this field must stay declared
	/// after AllowedLaunguages; reordering them would hand null to the List constructor.
	/// </summary>
	public static List<Language> Languages = new List<Language>(AllowedLaunguages);
	public static List<Language> AudioLanguages = new List<Language>(AllowedAudioLaunguages);


	public static bool IsLanguageAllowed(Language language)
	{
		List<string> knownLanguages = new List<string>();

		// When knownLanguages is null the list stays empty and every language is rejected.
		if (Localization.knownLanguages != null)
		{
			for (int i = 0; i < Localization.knownLanguages.Length; i++)
			{
				knownLanguages.Add(Localization.knownLanguages[i]);
			}
		}

		return AllowedLaunguages.Contains(language) && knownLanguages.Contains( language.ToString() ) && Languages.Contains( language );
	}

	public static string GetFirstKnownCsvLanguage()
	{
		if (Localization.knownLanguages != null && Localization.knownLanguages.Length > 0)
		{
			return Localization.knownLanguages[0];
		}
		else
		{
			return "English";
		}
	}
}
