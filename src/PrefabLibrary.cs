using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Finds popup prefabs by the popup's class, from the PrefabConfig sets added by the scenes.
/// </summary>
public static class PrefabLibrary
{
	private static DictionaryFixed<Type, IngamePopup> popups = new DictionaryFixed<Type, IngamePopup>();

	/// <summary>
	/// A later set replaces the prefabs an earlier one gave for the same popup class.
	/// </summary>
	public static void Add(List<PrefabConfig> configs)
	{
		if (configs == null)
		{
			return;
		}
		foreach (PrefabConfig config in configs)
		{
			if (config == null || config.popups == null)
			{
				continue;
			}
			foreach (IngamePopup popup in config.popups)
			{
				if (popup != null)
				{
					popups[popup.GetType()] = popup;
				}
			}
		}
	}

	public static void Purge()
	{
		popups.Clear();
	}

	/// <summary>
	/// Null when no added set has a prefab for that class; silent skips the warning.
	/// </summary>
	public static IngamePopup GetPopup(Type popupType, bool silent = false)
	{
		IngamePopup popup;
		if (popups.TryGetValue(popupType, out popup) && popup != null)
		{
			return popup;
		}
		if (!silent)
		{
			Debug.LogWarning("Popup prefab not found: " + popupType.Name);
		}
		return null;
	}
}
