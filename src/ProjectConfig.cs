using UnityEngine;

/// <summary>
/// Per-build project settings, set on the scene's CustomLocalization and handed to GlobalSetup.
/// </summary>
public class ProjectConfig : ScriptableObject
{
	public string bundleID = "com.studio.example.match3";

	/// <summary>
	/// The highest quality level this build allows.
	/// </summary>
	public Quality MaxQuality = Quality.Fantastic;
}
