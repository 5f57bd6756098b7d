/*
 * Controls the main menu play area. StartFade plays a black fade-out only when LoaderLogic flagged
 * a black screen, then clears the flag. Awake hooks SyncMoreGamesButton into the LoginButtons on
 * the same object, so every login sync also refreshes the more-games button. PlayGame hides the
 * login buttons, shows the loading indicator and starts loading the map or game. The static
 * SetProgress then drives the progress sprite and slider through instance.
 */
using UnityEngine;
using System.Collections.Generic;

// Кнопка "Начать игру" на главном экране игры
public class MainMenuUi : MonoBehaviour {

  // Кнопка "Играть"
  public UIButton playButton;
  // Кнопка "Идет процесс загрузки ресурсов"
  public GameObject playButtonLoading;
  // Сколько загружено процентов
  public UISprite playButtonLoadingProgress;
  // Сколько загружено процентов
  public UISlider playButtonLoadingSlider;
  public UISprite blackFade;
  public MoreGamesButton moreGamesButton;

  public UIButton levelEditorButton;
  /// <summary>
  /// Fetched from this same GameObject in Awake. StartGame and the callback wiring rely on it.
  /// </summary>
  LoginButtons loginbuttons;

  /// <summary>
  /// Assigned in Awake. SetProgress does nothing while it is null.
  /// </summary>
  public static MainMenuUi instance;

  public void StartFade()
  {
    if (LoaderLogic.WasBlackScreen && blackFade != null)
    {
      blackFade.color = Color.black;
      blackFade.transform.localPosition = new Vector3(0, 0, 0);
      var parent = blackFade.transform.parent;
      parent.localPosition = new Vector3(0, 0, 0);
      // Three times the UI root size keeps the black sprite covering the whole screen around its
      // centred position, whatever the aspect ratio.
      blackFade.width = (int)(GuiBase.GetUIRootWidth() * 3);
      blackFade.height = (int)(GuiBase.GetUIRootHeight() * 3);

      // Fades the parent's alpha from 1 to 0 over 1 second after a 2-second delay, then
      // deactivates the parent.
      var tweenFade = TweenAlpha.Begin(parent.gameObject, 1, 0);
      tweenFade.delay = 2;
      tweenFade.from = 1;
      EventDelegate.Set(tweenFade.onFinished, () =>
      {
        NGUITools.SetActive(parent.gameObject, false);
      });

      NGUITools.SetActive(parent.gameObject, true);
      // Cleared so the fade plays only once per black-screen transition.
      LoaderLogic.WasBlackScreen = false;
    }
    if (blackFade == null)
    {
      Debug.LogWarning("No fade prefab found for mainmenu ui");
    }
  }


  void Awake()
  {
    // Synced once directly here, since callback is assigned only afterwards and runs only on later
    // login syncs.
    SyncMoreGamesButton();
    loginbuttons = GetComponent<LoginButtons>();
    loginbuttons.callback = SyncMoreGamesButton;
    instance = this;
  }

  void Start()
  {
    NGUITools.SetActive(playButtonLoading.gameObject, false);
  }

  public void PlayGame()
  {
    StartGame();
  }


  void StartGame()
  {
    // Login buttons are hidden before loading starts, and the more-games button is removed
    // afterwards.
    loginbuttons.HideAllButtons();

    if (playButtonLoading != null)
    {
      NGUITools.SetActive(playButtonLoading, true);
    }

    ScenesLogic.LoadMapOrGame();
    ZenmerexHelper.PreloadFullScreenAd();

    if (moreGamesButton != null)
    {
      moreGamesButton.Remove();
    }
  }

  internal void SyncMoreGamesButton()
  {
    if (moreGamesButton != null)
    {
      moreGamesButton.Sync();
    }
  }

  public void OpenLevelEditor()
  {
    LevelEditorPopup.ShowPopup(null);
  }

  public static void SetProgress(float progress)
  {
    if (instance != null)
    {
      if (instance.playButtonLoadingProgress != null)
      {
        // The same value feeds both indicators. NGUI reads fillAmount and slider value in 0..1, so
        // 0.5 shows half.
        instance.playButtonLoadingProgress.fillAmount = progress;
      }
      if (instance.playButtonLoadingSlider != null)
      {
        instance.playButtonLoadingSlider.value = progress;
      }
    }
  }

  public void Show()
  {
    NGUITools.SetActive(gameObject, true);

    // Touched only when the editor can be loaded. Then its visibility follows
    // The.setup.editorEnabled; otherwise it keeps its current state.
    if (levelEditorButton != null && ScenesLogic.CanLoadEditor())
    {
      NGUITools.SetActive(levelEditorButton.gameObject, The.setup.editorEnabled);
    }
  }
}
