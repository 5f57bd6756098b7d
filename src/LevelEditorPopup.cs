/*
 * A popup whose three public methods hand off to ScenesLogic to open the editor or load an
 * unchecked or checked level. ShowPopup creates a new instance with its close callback, or only
 * logs an error if no prefab is registered.
 */
using System;
using UnityEngine;
using Object = UnityEngine.Object;

public class LevelEditorPopup : IngamePopup
{
    /// <summary>
    /// onClose runs when the popup closes.
    /// </summary>
    public static void ShowPopup(Action onClose = null)
    {
        var popup = PrefabLibrary.GetPopup(typeof(LevelEditorPopup));
        if (popup != null)
        {
            var popupWindow = NGUITools.AddChild(GuiBase.GetPopupParent(), popup.gameObject).GetComponent<LevelEditorPopup>();
            popupWindow.onClose = onClose;
            popupWindow.StartAnimation();
        }
        else
        {
            Debug.LogError("Level Editor Popup not found!");
        }
    }

    public void LoadEditorButton()
    {
        ScenesLogic.LoadEditorButton();
    }

    public void LoadUnCheckedLevelButton()
    {
        ScenesLogic.LoadUnCheckedLevelButton();
    }

    public void LoadCheckedLevelButton()
    {
        ScenesLogic.LoadCheckedLevelButton();
    }
}
