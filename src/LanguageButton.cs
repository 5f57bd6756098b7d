/*
 * A button for one language. SetButtonLanguage binds the language and a callback, using the
 * language's name for both the flag sprite and the label. SetLanguage switches to it and calls
 * back. UpdateButton shows selectedObject only when this is the current language.
 */
using System;
using UnityEngine;

public class LanguageButton : MonoBehaviour
{
	public UISprite flag;

	public UILabel label;

	public GameObject selectedObject;

	private Language langauge;

	private Action onChange;

	internal void SetButtonLanguage(Language newLangauge, Action onChangeLangauge)
	{
		onChange = onChangeLangauge;
		langauge = newLangauge;
		flag.spriteName = langauge.ToString();
		label.text = langauge.ToString();
		UpdateButton();
	}

	public void SetLanguage()
	{
		LanguageUtils.ChangeLanguage(langauge.ToString());
		UpdateButton();
		if (onChange != null)
		{
			onChange();
		}
	}

	internal void UpdateButton()
	{
		if (LanguageConfig.CurrentLanguage == langauge)
		{
			NGUITools.SetActive(selectedObject, true);
		}
		else
		{
			NGUITools.SetActive(selectedObject, false);
		}
	}
}
