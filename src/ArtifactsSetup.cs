/// <summary>
/// Static table of artifact kinds and their tuning.
/// </summary>
public static class ArtifactsSetup
{
	/// <summary>
	/// The ruby unlocker opens a campaign: a single level that cannot be upgraded, sold or
	/// repaired.
	/// </summary>
	static public DictionaryFixed<ArtifactKind, ArtifactsConfig> Artifacts = new DictionaryFixed<ArtifactKind, ArtifactsConfig>()
	{
		{
			ArtifactKind.UnlockerRuby, new ArtifactsConfig()
			{
				MaxArtifactLevel = 1,
				CanSell = false,
			}
		},
	};
}
