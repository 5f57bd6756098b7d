/*
 * Swaps a UITexture's texture and colour according to a WidgetState. It uses a lookup built in
 * Awake from the serialized statesList. A duplicate state in the list is rewritten in place to the
 * first enum value no entry uses, so entries keep distinct keys. If no value is free, a warning is
 * logged and the duplicate entry is left out of the lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class TextureColorState
{
	public Texture2D texture;

	public WidgetState state;

	public Color color = Color.white;
}

[ExecuteInEditMode]
[RequireComponent(typeof(UITexture))]
public class TextureStates : MonoBehaviour
{
	private Dictionary<WidgetState, TextureColorState> statesDics = new Dictionary<WidgetState, TextureColorState>();

	public List<TextureColorState> statesList;

	public WidgetState state;

	private UITexture texture;

	private void Awake()
	{
		if (texture == null)
		{
			texture = GetComponent<UITexture>();
		}
		UpdateDics();
		SetState(state, false);
	}

	private void UpdateDics()
	{
		statesDics.Clear();
		int index = 0;
		if (statesList != null)
		{
			foreach (TextureColorState entry in statesList)
			{
				WidgetState widgetState = entry.state;
				if (statesDics.ContainsKey(widgetState))
				{
					// This edits the serialized list itself, and the component also runs in edit
					// mode.
					statesList[index].state = GetNewState(widgetState);
					widgetState = statesList[index].state;
				}
				if (!statesDics.ContainsKey(widgetState))
				{
					statesDics.Add(widgetState, entry);
				}
				else
				{
					Debug.LogWarning("No other states found :(");
				}
				index++;
			}
		}
	}

	private WidgetState GetNewState(WidgetState currentState)
	{
		Array values = Enum.GetValues(typeof(WidgetState));
		// Returns the lowest-valued enum member not used by any entry, or currentState when every
		// member is used.
		foreach (WidgetState item in values)
		{
			bool taken = false;
			foreach (TextureColorState entry in statesList)
			{
				if (entry.state == item)
				{
					taken = true;
				}
			}
			if (!taken)
			{
				return item;
			}
		}
		return currentState;
	}

	internal Texture2D GetStateTexture(WidgetState newState)
	{
		if (statesDics.ContainsKey(newState))
		{
			return statesDics[newState].texture;
		}
		return null;
	}

	internal void SetState(WidgetState newState, bool checkState = true)
	{
		// With checkState false the state is applied even if unchanged, as Awake does for the
		// initial state. Otherwise setting the same state again does nothing.
		if (!checkState || state != newState)
		{
			if (statesDics.ContainsKey(newState))
			{
				texture.mainTexture = GetStateTexture(newState);
				texture.color = statesDics[newState].color;
				// Resizes the widget to the new texture's pixel size.
				texture.MakePixelPerfect();
			}
			else
			{
				Debug.LogWarning("Trtying to set not existing state for " + base.name + ": " + newState);
			}
			// state is updated even when no entry matches, so a repeated call with that state is
			// then skipped.
			state = newState;
		}
	}
}
