/// <summary>
/// Kind of an artifact; the names are parsed from saves and used as localization keys.
/// </summary>
public enum ArtifactKind
{
	None,
	UnlockerRuby,
}
