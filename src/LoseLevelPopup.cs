/*
 * Shows the level-failed screen. ShowPopup stores the lost condition and the map callback before
 * the popup starts. ManualStart then binds the popup to The.level, counts the failure and wires
 * the buttons. After the opening animation, a fullscreen ad may follow.
 */
using System;
using UnityEngine;

public class LoseLevelPopup : IngamePopup
{
    internal LevelConfig currentLevel;

    public UIButton PlayButton;
    public UIButton ToMapButton;
    public UIButton CrossToMapButton;
    public UILabel levelLabel;
    public UILabel failedMissionLabel;

    private LostCondition lostCondition;
    private Action closeButtonAction;

    public static void ShowPopup(LostCondition lostCondition, Action closeButtonAction)
    {
        Debug.Log("LoseLevelPopup.ShowPopup");
        IngamePopup prefab = PrefabLibrary.GetPopup(typeof (LoseLevelPopup));
        LoseLevelPopup popup = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<LoseLevelPopup>();
        popup.SetLoseCondition(lostCondition, closeButtonAction);
        popup.StartAnimation();
    }

    public void ToMainMenu()
    {
        if (closeButtonAction != null)
        {
            // Closing or replacing the popup is left to the action. This method closes the popup
            // itself only when no action was given.
            closeButtonAction();
        }
        else
        {
            Close();
            Debug.LogError("Close button action is null!");
        }
    }

    public void SetLevel(LevelConfig levelConfig)
    {
        currentLevel = levelConfig;
        Init();
    }

    protected override void ManualStart()
    {
        SetLevel(The.level);
    }

    private void Init()
    {
        int levelNumber = CampaignLevelIndex.GetLevelNumber(The.level);

        // Keeps a failure count per level in PlayerPrefs across sessions. For example, a third
        // loss on level 12 stores 3 under "level12failed".
        PlayerPrefs.SetInt("level" + levelNumber + "failed", PlayerPrefs.GetInt("level" + levelNumber + "failed") + 1);
        ZenmerexHelper.SendEventHit("Levels", levelNumber.ToString(), "Failed");

        levelLabel.text = string.Format(Localization.Get("LevelFailed"), CampaignLevelIndex.GetLevelNumber(currentLevel));
        // Relies on SetLoseCondition having run first, which ShowPopup does before StartAnimation.
        failedMissionLabel.text = currentLevel.GetLostTargetText(lostCondition);

        if (CrossToMapButton != null) EventDelegate.Set(CrossToMapButton.onClick, ToMainMenu);
        EventDelegate.Set(ToMapButton.onClick, ToMainMenu);

        // Esc acts like the map button.
        SetEscButton(ToMapButton);

        EventDelegate.Set(PlayButton.onClick, ScenesLogic.Replay);
    }

    protected override void AfterStartAnimation()
    {
        if (ZenmerexHelper.ShowAdsNow())
        {
            UIUtils.SetTimeout(() =>
            {
                PlayerPrefs.SetInt("nextad", PlayerPrefs.GetInt("nextad") + 1);
                // Shows an ad on every second loss. The counter goes from 0 to 1 with no ad, then
                // from 1 to 2, which shows an ad and resets the counter to 0.
                if (PlayerPrefs.GetInt("nextad") > 1)
                {
                    PlayerPrefs.SetInt("nextad", 0);
                    ZenmerexHelper.ShowFullscreenAd();
                }
            }, 1500);
        }
    }

    public void SetLoseCondition(LostCondition newlostCondition, Action onMainMenu)
    {
        lostCondition = newlostCondition;
        closeButtonAction = onMainMenu;
    }
}
