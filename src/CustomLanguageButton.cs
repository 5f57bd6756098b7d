/*
 * Shows the current language's icon and changes language on click, hiding itself when at most one
 * language is allowed. With more than two languages a picker popup is tried first, and if it does
 * not open, ChangeLanguage is called with null as with two languages. Either way the icon is
 * refreshed and the optional action runs.
 */
using System;
using UnityEngine;

public class CustomLanguageButton : MonoBehaviour {
	public UISprite icon;

	void Awake () {
		CustomLocalization.Check();
		CheckVisibility ();
	}

	void OnClick () {
		if (LanguageUtils.GetAllowedLanguagesCount () > 2) {
			if (!LanguagePickerPopup.ShowPopup (UpdateLanguage, null)) {
				LanguageUtils.ChangeLanguage (null);
				UpdateLanguage ();
			}
		} else {
			LanguageUtils.ChangeLanguage (null);
			UpdateLanguage ();
		}
	}

	void SetCurrentSprite () {
		SdUtils.SetSpriteName (icon.gameObject, LanguageConfig.CurrentLanguage.ToString());
	}

	internal Action action = null;

	void UpdateLanguage() {
		SetCurrentSprite ();
		if (action != null) {
			action();
		}
	}

	public void CheckVisibility () {
		if (LanguageUtils.GetAllowedLanguagesCount () <= 1) {
			NGUITools.SetActive (gameObject, false);
		} else {
			NGUITools.SetActive (gameObject, true);
			SetCurrentSprite ();
		}
	}
}
