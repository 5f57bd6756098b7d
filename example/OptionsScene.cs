// What the editor would have set for the options, languages, quality, help, bonus, rate and bug-report parts of the scenes (no game logic).
using System.Collections.Generic;
using UnityEngine;

public static class OptionsScene
{
	/// <summary>The menu's localized labels, per-language logo, quality-gated effects and rate button, and its options.</summary>
	public static void ComposeMain(List<GameObject> roots)
	{
		MainMenuLogic menu = roots.Find(r => r.GetComponent<MainMenuLogic>() != null).GetComponent<MainMenuLogic>();
		menu.gameObject.AddComponent<CommonScript>();
		LocalizedLabel(menu.mainMenuButton.playButton.gameObject, "Play");
		GameObject logo = Child(menu.gameObject, "logo");
		logo.AddComponent<UITexture>();
		TextureByLanguage art = logo.AddComponent<TextureByLanguage>();
		art.EnglishTexture = new Texture2D(100, 100) { name = "logo-English" };
		art.RussianTexture = new Texture2D(100, 100) { name = "logo-Russian" };
		art.DutchTexture = new Texture2D(100, 100) { name = "logo-Dutch" };
		Child(menu.gameObject, "effects").AddComponent<QualityFilterLossless>().MinQuality = Quality.Fantastic;
		GameObject rate = Child(menu.gameObject, "rateButton");
		rate.AddComponent<UISprite>();
		rate.AddComponent<BoxCollider>();
		rate.AddComponent<RateGameButton>();
		ComposeOptions(roots);
	}

	/// <summary>The options panel of a scene (the menu, the map, a level): its buttons sit in its panel, in a column and an arc; the music, sound and fullscreen buttons show their state on a sprite.</summary>
	public static void ComposeOptions(List<GameObject> roots)
	{
		LanguageSelectorSmall options = roots.Find(r => r.GetComponent<LanguageSelectorSmall>() != null).GetComponent<LanguageSelectorSmall>();
		options.name = "options";
		options.optionsPanel.AddComponent<UIPanel>();
		LocalizedLabel(options.optionsPanel, "Options");
		foreach (Component button in new Component[] { options.smallLanguageButton, options.musicToggleButton, options.soundToggleButton, options.fullscreenButton, options.screenshotButton, options.helpButton, options.exitButton, options.facebookGroupButton, options.okGroupButton })
		{
			button.transform.SetParent(options.optionsPanel.transform, false);
			if (button.GetComponent<Collider>() == null)
			{
				button.gameObject.AddComponent<BoxCollider>();
			}
		}
		foreach (UIButton button in new[] { options.musicToggleButton, options.soundToggleButton, options.fullscreenButton })
		{
			button.gameObject.AddComponent<UISprite>();
		}
		// The panel's column, and the arc of its group links (placeholder addresses).
		foreach (Component button in new Component[] { options.smallLanguageButton, options.musicToggleButton, options.soundToggleButton, options.fullscreenButton, options.screenshotButton, options.helpButton, options.exitButton })
		{
			options.firstButtonList.Add(button.transform);
		}
		options.secondButtonList.Add(options.facebookGroupButton.transform);
		options.secondButtonList.Add(options.okGroupButton.transform);
		options.facebookGroupUrl = "https://example.com/facebook-group";
		options.okGroupUrl = "https://example.com/ok-group";
		options.optionsButton.gameObject.AddComponent<BoxCollider>();
		options.smallLanguageButton.gameObject.AddComponent<UIButton>().tweenTarget = options.smallLanguageButton.icon.gameObject;
	}

	/// <summary>The buttons whose clicks the editor wired to a method, and the popups' own parts (calendar days, help pages).</summary>
	public static void ComposePopup(IngamePopup popup)
	{
		if (popup is LanguagePickerPopup picker)
		{
			GameObject button = picker.LangaugeButtonPrefab.gameObject;
			button.AddComponent<UISprite>();
			button.AddComponent<BoxCollider>();
			button.AddComponent<UIButtonMessage>().functionName = "SetLanguage";
		}
		else if (popup is ReportBugPopup)
		{
			MessageButton(popup, "sendButton", "SendReport");
			MessageButton(popup, "copyButton", "CopyUid");
		}
		else if (popup is DailyBonusPopup daily)
		{
			MessageButton(popup, "shareButton", "ShareAction").transform.SetParent(daily.ShareButtons.transform, false);
			if (daily.CloseButton != null)
			{
				daily.CloseButton.transform.SetParent(daily.CloseButtons.transform, false);
			}
			for (int i = 1; i <= 7; i++)
			{
				GameObject day = Child(popup.gameObject, "Day" + i);
				day.AddComponent<UITexture>();
				TextureStates states = day.AddComponent<TextureStates>();
				states.statesList = new List<TextureColorState>();
				foreach (WidgetState state in new[] { WidgetState.Normal, WidgetState.Active, WidgetState.Passive })
				{
					states.statesList.Add(new TextureColorState { state = state, texture = new Texture2D(100, 100) { name = "day-" + state } });
				}
				Child(day, "Label").AddComponent<UILabel>().text = i.ToString();
				daily.Days.Add(states);
			}
		}
		else if (popup is TutorialPopup help)
		{
			for (int i = 1; i <= 3; i++)
			{
				GameObject page = Child(popup.gameObject, "page" + i);
				page.AddComponent<UITexture>().mainTexture = new Texture2D(100, 100) { name = "help" + i };
				help.tutorials.Add(page);
			}
		}
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static void LocalizedLabel(GameObject parent, string key)
	{
		GameObject label = Child(parent, "Label");
		label.AddComponent<UILabel>();
		label.AddComponent<UILocalize>().key = key;
	}

	static UIButton MessageButton(IngamePopup popup, string name, string method)
	{
		return SceneList.Message(SceneList.NewButton(popup.gameObject, name), method);
	}
}
