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

	private static DictionaryFixed<Type, IngamePopup> preloaded = new DictionaryFixed<Type, IngamePopup>();

	/// <summary>
	/// One live instance of the popup, made on the first call and kept (a closed one is only
	/// hidden); null when no set has its prefab.
	/// </summary>
	public static IngamePopup GetPreloadedPopup(Type popupType)
	{
		IngamePopup popup;
		if (!preloaded.TryGetValue(popupType, out popup) || popup == null)
		{
			IngamePopup prefab = GetPopup(popupType);
			if (prefab == null)
			{
				return null;
			}
			popup = (IngamePopup)NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent(popupType);
			popup.persistent = true;
			preloaded[popupType] = popup;
		}
		NGUITools.SetActive(popup.gameObject, true);
		return popup;
	}

	private static DictionaryFixed<string, Texture2D> faces = new DictionaryFixed<string, Texture2D>();

	/// <summary>
	/// A character's face (art is blank here): one texture a name.
	/// </summary>
	public static Texture2D GetFace(string textureName)
	{
		Texture2D face;
		if (!faces.TryGetValue(textureName, out face) || face == null)
		{
			face = new Texture2D(300, 300);
			face.name = textureName;
			faces[textureName] = face;
		}
		return face;
	}

	/// <summary>
	/// No versus art ships with this build: null for every character.
	/// </summary>
	public static MonsterTextureAlternative GetVersusImage(MonsterKind kind, VersusImageKind size)
	{
		return null;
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
