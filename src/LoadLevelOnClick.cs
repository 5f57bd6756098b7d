using UnityEngine;

/// <summary>
/// Very basic script that demonstrates how to load the specified level when the object its attached to gets clicked.
/// </summary>

[AddComponentMenu("NGUI/Examples/Load Level On Click")]
public class LoadLevelOnClick : MonoBehaviour
{
	public string levelName;

	void OnClick ()
	{
		// An empty or unset name makes the click do nothing.
		if (!string.IsNullOrEmpty(levelName))
			Application.LoadLevel(levelName);
	}
}
