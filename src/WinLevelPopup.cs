/*
 * Level-complete popup. ShowPopup creates it and stores onClose, then SetLevel runs Init, which
 * syncs the login, friend-score and leaderboard widgets, logs a completion event, fills the level
 * number and stars, picks and wires the share buttons, may auto-share, and binds Play, Next and
 * Quit. The quit, replay and next-level actions are stored afterwards, with replay and next level
 * defaulting to ScenesLogic. Once the opening animation ends, the stars animate and a fullscreen
 * ad may follow.
 */
using System;
using UnityEngine;

public class WinLevelPopup : IngamePopup {

	internal LevelConfig currentLevel;


	public UIButton PlayButton;
    public UIButton NextButton;
	public UIButton QuitButton;

    public UIButton ShareButton;
    public UIButton ShareButtonFb;
    public UIButton ShareButtonOk;
    public UIButton ShareButtonGoogle;

    public UIButton LeaderBoardsButton;

    public SidePanel sidePanel;
    public FriendsScores friendScores;
	public LoginButtons loginButton;

	public UILabel levelLabel;
	public UILabel levelLabelNumber;

    public StarsWidget starsWidget;

	System.Action onQuit;
	System.Action onReplay;
	System.Action onNextLevel;


    #region static
    public static void ShowPopup(System.Action onQuit, System.Action onClose=null, System.Action onReplay=null, System.Action onNextLevel=null)
    {
        var prefab = PrefabLibrary.GetPopup(typeof(WinLevelPopup));
        var popup = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<WinLevelPopup>();
        popup.onClose = onClose;
        popup.SetLevel(The.level);
		popup.onQuit = onQuit;
		// Assigning these after SetLevel is enough because Init's Play and Next handlers read the
		// fields when clicked.
		popup.onReplay = onReplay ?? ScenesLogic.Replay;
		popup.onNextLevel = onNextLevel ?? ScenesLogic.NextLevel;
        popup.StartAnimation();
    }
    #endregion


	void SyncLoginPanel() {
        if (LeaderBoardsButton != null)
        {
            if (Integration.EnabledLeaderboards())
            {
                NGUITools.SetActive(LeaderBoardsButton.gameObject, true);
                EventDelegate.Set(LeaderBoardsButton.onClick, OpenLeaderboards);
            }
            else
            {
                NGUITools.SetActive(LeaderBoardsButton.gameObject, false);
            }
        } else {
            Debug.LogWarning("LeaderBoardsButton not found!");
        }

		// Friend scores and the login button are handled only when both are assigned: a player who
		// can log in sees the login button; otherwise friend scores show if friends are supported,
		// else neither shows.
		if (loginButton != null && friendScores != null) {
			if (Auth.CanLogin()) {
				NGUITools.SetActive(friendScores.gameObject, false);
				NGUITools.SetActive(loginButton.gameObject, true);
			} else {
				if (Friends.IsFriendsSupported()) {
                    NGUITools.SetActive(friendScores.gameObject, true);
                    NGUITools.SetActive(loginButton.gameObject, false);
                    friendScores.SetLevelConfig(currentLevel);

				} else {
                    NGUITools.SetActive(friendScores.gameObject, false);
                    NGUITools.SetActive(loginButton.gameObject, false);
                    Debug.Log("Friends are not supported, dont know what to show?");
				}
			}
		}

        // The side panel is recomputed after every sync, including one triggered through the login
        // button's callback.
        SyncSidePanelVisibility();
	}

    void SyncSidePanelVisibility()
    {
        if (sidePanel != null)
        {
            // Mirrors SyncLoginPanel: visible when the login button or friend scores would show,
            // or when the leaderboards button is enabled.
            bool visibility = false;
            if (loginButton != null && friendScores != null)
            {
                if (Auth.CanLogin())
                {
                    visibility = true;
                }
                else
                {
                    if (Friends.IsFriendsSupported())
                    {
                        visibility = true;
                    }
                }
            }
            if (LeaderBoardsButton != null && Integration.EnabledLeaderboards())
            {
                visibility = true;
            }

            sidePanel.SetVisible(visibility);
        }
    }

	public void SetLevel(LevelConfig levelConfig) {
		currentLevel = levelConfig;
 
		Init();
	}

	public void QuitGame() {
		// Closes first, then runs onQuit; a missing action is only logged.
		Close();
		if (onQuit != null) {
			onQuit();
		} else {
			Debug.LogError("No onQuit ACTION for popup set!");
		}
	}

	void Init() {

        SyncLoginPanel();

        if (loginButton != null){
            // Lets the login button re-run SyncLoginPanel through its callback.
            loginButton.callback = SyncLoginPanel;
            loginButton.SetLevelConfig(currentLevel);
        }
        else
        {
            Debug.LogError("LoginButtons not found for this popup!");
        }

		ZenmerexHelper.SendEventHit("Levels",  CampaignLevelIndex.GetLevelNumber(currentLevel).ToString(), "Completed", 20);
		if (levelLabel != null) {
			levelLabel.text = string.Format( Localization.Get("LevelCompleted"), CampaignLevelIndex.GetLevelNumber(currentLevel));
		}
		if (levelLabelNumber != null) {
			levelLabelNumber.text = CampaignLevelIndex.GetLevelNumber(currentLevel).ToString();
		}

        starsWidget.SetLevelConfig(currentLevel, (int)The.gameLogic.score, true);

        // The global:: prefix is needed because this class has its own Share method, which is
        // passed here as the share handler.
        global::Share.ChooseShareButton(Share, ShareButton, ShareButtonFb, ShareButtonOk, ShareButtonGoogle);

        if (global::Share.AutoShare())
        {
            global::Share.ShareWin(ProgressLogic.GetStars(currentLevel), DifficultyLevel.Normal, true);
        }
        EventDelegate.Set(PlayButton.onClick, () => { onReplay();  });
        EventDelegate.Set(NextButton.onClick, () => { onNextLevel(); });
		EventDelegate.Set(QuitButton.onClick, QuitGame);

        QuitButton.enabled = true;
        SetEscButton(QuitButton);

    }

    protected override void AfterStartAnimation()
    {
        starsWidget.StartAnimation();
        // ShowAdsNow is checked when the animation ends, not when the timeout fires.
        if (ZenmerexHelper.ShowAdsNow()) {
            UIUtils.SetTimeout(() => {

            // The counter lives in PlayerPrefs, so it survives restarts: it goes 0 to 1 with no
            // ad, then 1 to 2, which resets it to 0 and shows the ad, giving an ad on every second
            // eligible win.
            PlayerPrefs.SetInt("nextad", PlayerPrefs.GetInt("nextad") + 1);
            if (PlayerPrefs.GetInt("nextad") > 1) {
                PlayerPrefs.SetInt("nextad", 0);
                ZenmerexHelper.ShowFullscreenAd(3f);
            }
            }, 1500);
        }
      
    }

    private void OpenLeaderboards()
    {
        Integration.ShowLeaderboard(currentLevel.Campaign, currentLevel.Index);
        // After opening leaderboards or sharing, the rate and no-ads checks run.
        ZenmerexHelper.CheckRate();
        ZenmerexHelper.CheckNoAds();
    }

    void Share(){
        global::Share.ShareWin(ProgressLogic.GetStars(currentLevel), DifficultyLevel.Normal, false);
        ZenmerexHelper.CheckRate();
        ZenmerexHelper.CheckNoAds();
    }

}
