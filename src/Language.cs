/// <summary>
/// UI and audio languages. The names match the engine's SystemLanguage names and the columns of
/// the localization table. None, All and Unknown are markers; the real languages follow in the
/// order the language button cycles through them.
/// </summary>
public enum Language
{
	None,
	All,
	Unknown,
	English,
	Russian,
	Chinese,
	Latvian,
	Spanish,
	French,
	Japanese,
	Korean,
	Dutch,
	German
}
