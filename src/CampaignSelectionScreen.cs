/*
 * Shows the campaign selection screen, moving a progress indicator and hiding the arrow buttons at
 * the scroll ends. It keeps a static instance for GetInstance. When its prefab is absent,
 * ShowPopup opens the world map for the furthest unlocked campaign instead.
 */
using UnityEngine;

public class CampaignSelectionScreen : IngamePopup {
    public CampaignSelectionButton campaign1;
    public CampaignSelectionButton campaign2;
    public CampaignSelectionButton campaign3;
    public CampaignSelectionButton campaign4;

    public AllLevels levelsPrefab;
    /// <summary>
    /// Set when the screen wakes, and cleared on destroy only if it still points at this screen.
    /// </summary>
    private static CampaignSelectionScreen instance;
    /// <summary>
    /// When true, closing the screen also loads the main menu.
    /// </summary>
    public bool moveToMainMenu;
    public UIProgressBar progress;
    public Transform progressShow;
    public GameObject leftButton;
    public GameObject rightButton;

    public static void ShowPopup(bool moveToMainMenu = false) {
        Saves.CheckProgress();
        // The furthest unlocked campaign is read before the prefab check and is used only for the
        // world-map fallback.
        Campaign campaign = ProgressLogic.GetMaxUnlockedCampaign();
        var prefab = PrefabLibrary.GetPopup(typeof(CampaignSelectionScreen), false);
        if (prefab != null) {
            CampaignSelectionScreen popup = NGUITools.AddChild(GuiBase.GetPopupParent(), prefab.gameObject).GetComponent<CampaignSelectionScreen>();
            popup.moveToMainMenu = moveToMainMenu;
            popup.StartAnimation();
        } else {
            WorldMapPopup.ShowPopup(campaign, moveToMainMenu);
        }
    }

    public void NotifyScroll() {
        // Maps scroll value 0..1 to x from 100 to -100. A value of 0.5 gives 0, and 0.25 gives 50.
        progressShow.localPosition = new Vector3(-200f * (progress.value - 0.5f), 0, 0);
        if (leftButton != null) {
            // The left arrow is hidden at or below 1/6 of the scroll, and the right arrow at or
            // above 5/6.
            NGUITools.SetActive(leftButton, !(progress.value <= (1.0f / 6f)));
        }

        if (rightButton != null) {
            NGUITools.SetActive(rightButton, !(progress.value >= (5.0f / 6f)));
        }
    }

    private void CenterCurrentCampaignButton() {
    }

    public void ToMainMenu() {
        // The menu load is requested before Close, and Close runs in both cases.
        if (moveToMainMenu) {
            ScenesLogic.LoadMenu();
        }

        Close();
    }

    protected override void ManualAwake() {
        instance = this;
        // The save is loaded or created before levelsPrefab.Check runs.
        Saves.LoadSaveOrCreateNew();


        levelsPrefab.Check();
        CenterCurrentCampaignButton();
        Music.Play(MusicTrackKind.FinalScreen, false);
    }

    public static CampaignSelectionScreen GetInstance() {
        return instance;
    }

    protected override void ManualOnDestroy() {
        if (instance == this) {
            instance = null;
        }
    }

    protected override void ManualUpdate() {
        // Runs every frame while the screen exists.
        levelsPrefab.Cheats();
    }

    internal void DisableAllButtons() {
        campaign1.Disable();
        campaign2.Disable();
        campaign3.Disable();
        campaign4.Disable();
    }
}
