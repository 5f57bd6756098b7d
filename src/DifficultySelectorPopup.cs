/*
 * A pre-level popup that shows a level's name, number, stars and mission text, and starts that
 * level from its play button or the Return key. ShowPopup reuses one instance cached on GuiBase,
 * fetched once from the preloaded prefabs. SetLevel then stores the level and Init fills the
 * widgets. SyncLoginPanel decides which of the leaderboards button, minimap, login buttons and
 * friend scores are active, based on login and friends support, and it runs again through the
 * login buttons' callback. Play goes through StartLevel, which loads the scene only when the lives
 * check passes and otherwise opens the life and VIP popup.
 */
using System;
using UnityEngine;

public class DifficultySelectorPopup : IngamePopup
{
    /// <summary>
    /// The level this popup shows. SetLevel sets it, and every widget setup, the leaderboard call
    /// and the play handler read it.
    /// </summary>
    internal LevelConfig currentLevel;

    public UIButton PlayButton;
    public UIButton LeaderBoardsButton;
    public UILabel levelLabel;
    public UILabel levelLabelNumber;
    public StarsWidget starsWidget;
    public UILabel missionLabel;
    public SidePanel sidePanel;
    public Minimap minimap;
    /// <summary>
    /// When true, the minimap is shown next to the login buttons or friend scores. When false, the
    /// minimap becomes visible automatically only if login is unavailable and friend scores can't
    /// be shown, or else through minimapButton.
    /// </summary>
    public bool alwaysShowMinimap;
    public UIButton minimapButton;
    public FriendsScores friendScores;
    public LoginButtons loginButton;

    private void LoadLevel()
    {
        StartLevel(currentLevel);
    }

    public void SetLevel(LevelConfig levelConfig)
    {
        currentLevel = levelConfig;
        // Init must run after currentLevel is assigned, because every widget it configures reads
        // that field.
        Init();
    }

    private void Init()
    {
        // Syncing first sets the panel for the current login state. Assigning SyncLoginPanel as
        // the login buttons' callback lets them trigger a fresh sync later.
        SyncLoginPanel();

        if (loginButton != null)
        {
            loginButton.callback = SyncLoginPanel;
            loginButton.SetLevelConfig(currentLevel);
        }
        else
        {
            Debug.LogError("LoginButtons not found for this popup!");
        }

        if (levelLabel != null)
        {
            // Fills the label from the localized "LevelName" format, with the number computed from
            // campaign and index. levelLabelNumber uses the overload that takes the whole config.
            levelLabel.text = string.Format(Localization.Get("LevelName"), CampaignLevelIndex.GetLevelNumber(currentLevel.Campaign, currentLevel.Index));
        }
        if (levelLabelNumber != null)
        {
            levelLabelNumber.text = CampaignLevelIndex.GetLevelNumber(currentLevel).ToString();
        }
        // starsWidget, missionLabel and PlayButton are used without null checks, so the prefab
        // must assign them.
        starsWidget.SetLevelConfig(currentLevel);
        missionLabel.text = currentLevel.GetFullTargetText();
        // EventDelegate.Set replaces the existing handlers, so repeated SetLevel calls on the
        // cached instance don't stack play handlers.
        EventDelegate.Set(PlayButton.onClick, LoadLevel);

        if (minimapButton != null)
        {
            EventDelegate.Set(minimapButton.onClick, ShowMinimap);    
        }
        
        ZenmerexHelper.PreloadFullScreenAd();
    }

    /// <summary>
    /// The side panel is shown if any of its contents could appear: the login/friends pair is
    /// assigned and either login is possible or friends are supported, a minimap is assigned, or
    /// leaderboards are enabled and the button exists. It checks capabilities and assigned
    /// references, not which children are currently active.
    /// </summary>
    private void SyncRightPanelVisibility()
    {
        if (sidePanel != null)
        {
            var visible = false;
            if (loginButton != null && friendScores != null)
            {
                if (Auth.CanLogin())
                {
                    visible = true;
                }
                else if (Friends.IsFriendsSupported())
                {
                    visible = true;
                }
            }

            if (minimap != null)
            {
                visible = true;
            }

            if (Integration.EnabledLeaderboards() && LeaderBoardsButton != null)
            {
                visible = true;
            }

            sidePanel.SetVisible(visible);
        }
    }

    /// <summary>
    /// Hides all four optional widgets so that SyncLoginPanel starts from a known state and turns
    /// on only the ones that apply.
    /// </summary>
    private void DisableAll()
    {
        if (LeaderBoardsButton != null)
        {
            NGUITools.SetActive(LeaderBoardsButton.gameObject, false);
        }

        if (minimap != null)
        {
            NGUITools.SetActive(minimap.gameObject, false);
        }

        if (loginButton != null)
        {
            NGUITools.SetActive(loginButton.gameObject, false);
        }

        if (friendScores != null)
        {
            NGUITools.SetActive(friendScores.gameObject, false);
        }
    }

    private void SyncLoginPanel()
    {
        DisableAll();

        // The click handler is attached even when leaderboards are disabled. The button is only
        // activated when they are enabled.
        if (LeaderBoardsButton != null)
        {
            EventDelegate.Set(LeaderBoardsButton.onClick, OpenLeaderboards);
            if (Integration.EnabledLeaderboards())
            {
                NGUITools.SetActive(LeaderBoardsButton.gameObject, true);
            }
        }
        else
        {
            Debug.LogWarning("LeaderBoardsButton not found!");
        }

        if (alwaysShowMinimap)
        {
            if (minimap != null)
            {
                NGUITools.SetActive(minimap.gameObject, true);
                minimap.SetLevelConfig(currentLevel);
            }

            // With the minimap always on, the login buttons appear when login is possible.
            // Otherwise friend scores appear if friends are supported.
            if (Auth.CanLogin())
            {
                if (loginButton != null)
                {
                    NGUITools.SetActive(loginButton.gameObject, true);
                }
            }
            else
            {
                if (friendScores != null && Friends.IsFriendsSupported())
                {
                    NGUITools.SetActive(friendScores.gameObject, true);
                    friendScores.SetLevelConfig(currentLevel);
                }
            }
        }
        else
        {
            // If login is possible, the login buttons are shown; if there are none, the minimap
            // only receives the level while staying hidden. If login isn't possible, friend scores
            // are shown when supported, otherwise ShowMinimap makes the minimap the visible
            // content.
            if (Auth.CanLogin())
            {
                if (loginButton != null)
                {
                    NGUITools.SetActive(loginButton.gameObject, true);
                }
                else if (minimap != null)
                {
                    minimap.SetLevelConfig(currentLevel);
                }
            }
            else
            {
                if (friendScores != null && Friends.IsFriendsSupported())
                {
                    NGUITools.SetActive(friendScores.gameObject, true);
                    friendScores.SetLevelConfig(currentLevel);
                }
                else if (minimap != null)
                {
                    minimap.SetLevelConfig(currentLevel);
                    ShowMinimap();
                }
            }
        }

        // Runs last so it sees the final activation choices.
        SyncRightPanelVisibility();
    }

    /// <summary>
    /// Swaps the login and friend content for the minimap. It is used both by minimapButton and as
    /// the fallback in SyncLoginPanel.
    /// </summary>
    private void ShowMinimap()
    {
        if (friendScores != null)
        {
            NGUITools.SetActive(friendScores.gameObject, false);
        }

        if (loginButton != null)
        {
            NGUITools.SetActive(loginButton.gameObject, false);
        }

        if (minimap != null)
        {
            NGUITools.SetActive(minimap.gameObject, true);
            minimap.SetLevelConfig(currentLevel);
        }
    }

    private void OpenLeaderboards()
    {
        Debug.Log("Opening leaderboards for:" + currentLevel);
        Integration.ShowLeaderboard(currentLevel.Campaign, currentLevel.Index);
    }

    void Update()
    {
        base.Update();
        // Pressing Return starts the level the same way the play button does.
        if (Utils.GetKeyDown(KeyCode.Return))
        {
            LoadLevel();
        }
    }

    /// <summary>
    /// The instance is cached on GuiBase.DifficultySelectorPopup and reused on later calls. If no
    /// preloaded prefab exists, the level is started directly so play still proceeds without the
    /// popup.
    /// </summary>
    public static void ShowPopup(LevelConfig currentLevelConfig)
    {
        if (GuiBase.DifficultySelectorPopup == null)
        {
            GuiBase.DifficultySelectorPopup = PrefabLibrary.GetPreloadedPopup(typeof(DifficultySelectorPopup)) as DifficultySelectorPopup;
            if (GuiBase.DifficultySelectorPopup == null)
            {
                Debug.LogError("Diff selector not found!!!");
                StartLevel(currentLevelConfig);
                return;
            }
        }

        GuiBase.DifficultySelectorPopup.SetLevel(currentLevelConfig);
        GuiBase.DifficultySelectorPopup.StartAnimation();
    }

    /// <summary>
    /// Checks lives before loading. When the check fails, the life and VIP popup is shown instead
    /// and the level is not loaded from here.
    /// </summary>
    private static void StartLevel(LevelConfig currentLevel)
    {
        if (Wealth.IsLivesOk())
        {
            ScenesLogic.LoadLevel(currentLevel);
        }
        else
        {
            GuiBase.ShowLifeAndVipPopup(() =>
            {
                if (Wealth.IsLivesOk())
                {
                }
            });
        }
    }
}
