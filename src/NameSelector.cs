/*
 * Binds a UI text input to a stored preference string. SetPrefsKey must run first, because edits
 * made before it are ignored. After it, each edit is trimmed, saved, passed to
 * Friends.SetPlayerInfo and reported through OnChange.
 */
using System;
using UnityEngine;

public class NameSelector : MonoBehaviour {

	public UIInput input;
	public Action OnChange = null;
	PrefsString prefsData;

	void Awake () {
		EventDelegate.Set(input.onChange, (EventDelegate.Callback) delegate { SetName(input.value); });
	}
	
	internal string GetName() {
		return input.value;
	}
	
	private void SetName(string newName) {
		if (prefsData == null) {
			return;
		}
		newName = newName.Trim();
		prefsData.SetValue(newName);
		CheckMyName();
		Friends.SetPlayerInfo(prefsData);
		if (OnChange != null) {
			OnChange(); 
		}
	}
	
	public void SetPrefsKey(string newPrefKey) {
		prefsData = new PrefsString(newPrefKey, string.Empty);
		CheckMyName();
		SetNameValue(prefsData.ToString());
	}
	
	private void SetNameValue(string newName) {
		input.value = newName;
	}
	
	private void CheckMyName() {
		// When the stored value is empty, the field is filled from the friend profile's full name,
		// else from a generated name, else with Player plus Random.Range(0, 999), which gives
		// Player0 to Player998.
		if (prefsData == string.Empty) {
			string name = string.Empty;
			if (Friends.GetMyInfo () != null) {
				name = Friends.GetMyInfo().GetFullName ();
			}
			if (!string.IsNullOrEmpty (name)) {
				SetNameValue(name);
				return;
			}
			name = SdUtils.GenerateMyName();
			if (!string.IsNullOrEmpty(name)) {
				SetNameValue(name);
				return;
			}
			SetNameValue(string.Format("Player{0}", UnityEngine.Random.Range(0, 999)));
		}
	}
}
