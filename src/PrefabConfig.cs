using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One set of popup prefabs, one for each popup class. PrefabLibrary merges the sets it is given.
/// </summary>
public class PrefabConfig : ScriptableObject
{
	public List<IngamePopup> popups = new List<IngamePopup>();
}
