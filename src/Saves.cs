using UnityEngine;

/// <summary>
/// Keeps The.progress on this device: the Progress JSON in PlayerPrefs under "Progress".
/// </summary>
public static class Saves
{
	const string ProgressKey = "Progress";

	/// <summary>
	/// The data folder the loaded progress came from; another player's folder loads anew.
	/// </summary>
	static string loadedFrom;

	/// <summary>
	/// Reads the stored progress into The.progress; no save gives a new default progress.
	/// </summary>
	public static void LoadSaveOrCreateNew()
	{
		Progress progress = null;
		string saved = PlayerPrefs.GetString(ProgressKey, string.Empty);
		if (!string.IsNullOrEmpty(saved))
		{
			// The pint member path must start empty, as it did when the save was written.
			PintHelper.ClearPath();
			progress = Progress.Deserialize(saved);
		}
		if (progress == null)
		{
			progress = Progress.CreateDefaultSave();
		}
		progress.Check();
		The.progress = progress;
		loadedFrom = Application.dataPath;
	}

	/// <summary>
	/// Loads the progress if none is loaded yet (from this data folder), else checks the loaded one.
	/// </summary>
	public static void CheckProgress()
	{
		if (The.progress == null || loadedFrom != Application.dataPath)
		{
			LoadSaveOrCreateNew();
		}
		else
		{
			The.progress.Check();
		}
	}

	public static void SaveProgress()
	{
		if (The.progress == null)
		{
			Debug.LogWarning("SAVE: no progress loaded, nothing saved");
			return;
		}
		PintHelper.ClearPath();
		PlayerPrefs.SetString(ProgressKey, The.progress.Serialize());
		PlayerPrefs.Save();
		Debug.Log("SAVE: progress saved");
		Integration.UploadSave();
	}
}
