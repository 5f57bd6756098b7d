/*
 * Builds one button per allowed language in a row centred on the parent, widens the window to fit,
 * and closes when a button reports a choice. ShowPopup uses the given backup prefab when one is
 * passed, otherwise the library prefab. It returns false only when neither exists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using Object = UnityEngine.Object;

public class LanguagePickerPopup : IngamePopup
{
    public GameObject LanguageParentPanel;
    public LanguageButton LangaugeButtonPrefab;
    public int buttonWidth = 93;
    public UISprite WindowPanel;

    private List<LanguageButton> languageButtonList;

    public static bool ShowPopup(Action onClose = null, LanguagePickerPopup popupBackupPrefab = null)
    {
        IngamePopup popup = popupBackupPrefab;
        if (popupBackupPrefab == null)
        {
            popup = PrefabLibrary.GetPopup(typeof(LanguagePickerPopup));
            if (popup == null)
            {
                return false;
            }
        }

        var popupWindow = NGUITools.AddChild(GuiBase.GetPopupParent(), popup.gameObject).GetComponent<LanguagePickerPopup>();
        popupWindow.onClose = onClose;
        popupWindow.StartAnimation();
        return true;
    }

    protected override void ManualAwake()
    {
        // The candidates are every Language enum value that LanguageConfig allows, excluding
        // Unknown and All.
        var languages = Enum.GetValues(typeof (Language));
        var languageList = new List<Language>();
        foreach (Language language in languages)
        {
            if (LanguageConfig.IsLanguageAllowed(language)
                && language != Language.Unknown
                && language != Language.All)
            {
                languageList.Add(language);
            }
        }
        var index = 0;
        // total is the count minus one, so the offsets index - total/2 are symmetric. With 4
        // languages, total is 3 and the buttons sit at -1.5, -0.5, 0.5 and 1.5 times buttonWidth;
        // a single language sits at 0.
        var total = languageList.Count - 1;

        languageButtonList = new List<LanguageButton>();
        foreach (var allowedLanguage in languageList)
        {
            var languageButton = NGUITools.AddChild(LanguageParentPanel, LangaugeButtonPrefab.gameObject)
                .GetComponent<LanguageButton>();
            NGUITools.SetActive(languageButton.gameObject, true);
            languageButtonList.Add(languageButton);
            languageButton.SetButtonLanguage(allowedLanguage, ChangeLanguage);
            languageButton.transform.localPosition = new Vector2(buttonWidth*(index - total/2.0f), 0);
            index++;
        }

        // The window grows by one buttonWidth per extra button from a base of 230. For example, 4
        // languages at width 93 give 230 + 3*93 = 509.
        WindowPanel.width = 230 + total*buttonWidth;
    }

    private void ChangeLanguage()
    {
        Close();
    }
}
