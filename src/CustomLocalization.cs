/*
 * Connects the game's language choice to the Localization system: on Awake the component becomes
 * the static Instance and installs DetectLanguage and SetLanguage as Localization's detectLanguage
 * and updateLanguage hooks. DetectLanguage first picks a candidate. That is the "language" web
 * argument if there is one, or else the saved "Language" preference with the system language as
 * its default. It then checks the candidate against LanguageConfig and falls back to the first
 * allowed or first known CSV language. SetLanguage applies a name through LanguageUtils and
 * reports the language that is actually current, and Check creates a host object when no instance
 * exists.
 */
using UnityEngine;
using System;

public class CustomLocalization : MonoBehaviour
{
    public ProjectConfig projectConfig;
	public static CustomLocalization Instance;

	void Awake()
	{
        Instance = this;
		Localization.detectLanguage = DetectLanguage;
		Localization.updateLanguage = SetLanguage;
		Debug.Log("Current langauge: " + Localization.language);
	}
	protected string DetectLanguage(string[] knownLanguages)
	{
        GlobalSetup.SetProjectConfig(projectConfig);
        string language = string.Empty;
        string languageStr = string.Empty;

		var webLanguage = Utils.GetWebArgument("language");

		// A web argument wins outright and skips the saved preference entirely.
		if (webLanguage != null)
		{
			languageStr = webLanguage;
			language = languageStr;
		}
		else
		{
			languageStr = Application.systemLanguage.ToString();
			if (languageStr.Length > 0)
			{
                try
                {
                    // Parsing into Language and back keeps only system languages that Language
                    // also defines; any other name throws and falls to the first allowed language.
                    var enumLang = (Language) Enum.Parse(typeof(Language), languageStr);

                    languageStr = enumLang.ToString();
                }
                catch (Exception e)
                {
                    Debug.Log("Exception - not existing Application.systemLanguage: " + Application.systemLanguage + " " + e.Message);
                    languageStr = LanguageUtils.GetFirstAllowedLanguageString();
                }
                // A previously saved "Language" preference overrides the system-derived value.
                language = PlayerPrefs.GetString("Language", languageStr);
			}
		}

		int allowedLanguagesCount = LanguageUtils.GetAllowedLanguagesCount();


		if (string.IsNullOrEmpty(language))
		{
			if (allowedLanguagesCount > 0)
			{
				language = LanguageUtils.GetFirstAllowedLanguageString();
			}
			else
			{
				language = LanguageConfig.GetFirstKnownCsvLanguage();
			}
		}
		else
		{
			//handle game language not being in the list
			if (allowedLanguagesCount > 0)
			{
				try
				{
					var lang = (Language)Enum.Parse(typeof(Language), language);

					// A name that parses but is not allowed, for example a saved "Latvian" when
					// Localization.knownLanguages lacks it, is replaced by the first allowed
					// language.
					if (!LanguageConfig.IsLanguageAllowed(lang))
					{
						language = LanguageUtils.GetFirstAllowedLanguageString();
					}
				}
				catch (Exception e)
				{
					Debug.LogWarning("Exception - detected language not found in list: " + language + " " + e.Message);
					language = LanguageUtils.GetFirstAllowedLanguageString();
				}
			}
			else
			{
				// With no allowed languages at all, the candidate is ignored and the first entry
				// of Localization.knownLanguages, or "English", is used.
				language = LanguageConfig.GetFirstKnownCsvLanguage();
			}
		}


		return language;
	}
	public static string SetLanguage(string language)
	{
		try
		{
			// A name that is not a Language member throws here and leaves the current language
			// unchanged, so the return value then reports the previous language.
			Language lang = (Language)Enum.Parse(typeof(Language), language);

			LanguageUtils.SetLanguage(lang);
		}
		catch (Exception e)
		{
			Debug.LogError(e.ToString());
		}

		return LanguageConfig.CurrentLanguage.ToString();
	}

    void OnDestroy()
    {
        // Clears the static only if it still points here, so destroying a duplicate does not drop
        // the live instance.
        if (Instance == this)
        {
            Instance = null;
        }
    }

	public static void Check()
	{
		if(Instance == null && FindObjectOfType<CustomLocalization>() == null)
		{
			GameObject go = new GameObject("_Loc");
			Debug.LogError("Creating new Custom Localization game object!");
			// AddComponent runs Awake at once, which sets Instance and installs the hooks.
			go.AddComponent<CustomLocalization>();
		}
	}
}
