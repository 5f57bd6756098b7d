// -------------------
// Кнопки логина
// -------------------
using UnityEngine;

/// <summary>
/// Shows or hides partner login buttons, a leaderboard button and a panel according to Auth checks.
/// Clicking a partner button switches the payment system through Integration, then re-syncs this
/// instance. Each instance adds SyncLoginButtons to the static onChangeLoginState event in Awake
/// and removes it in OnDestroy, so SyncAllLoginButtons refreshes every live instance at once.
/// Whatever is assigned to callback runs at the start of every sync. MainMenuUi uses callback to
/// refresh its more-games button.
/// </summary>
public class LoginButtons : MonoBehaviour {


  public UIButton fbLoginButton;
  public UIButton okLoginButton;
  public UIButton googleLoginButton;
  public UIButton leaderBoardsButton;
  /// <summary>
  /// Set only through SetLevelConfig and read by OpenLeaderboards for its campaign and index.
  /// </summary>
  LevelConfig currentLevel;
  public GameObject loginButtonPanel;

  /// <summary>
  /// Signature of the static event that every live instance subscribes to.
  /// </summary>
  public delegate void OnChangeLoginState();
  // Текущий обратный вызов, который нужно выполнить
  public System.Action callback;
  // Event, который срабатывает если изменился статус авторизации
  public static OnChangeLoginState onChangeLoginState;

  /// <summary>
  /// Each partner handler re-syncs only this instance. Other instances update only when
  /// SyncAllLoginButtons raises the event.
  /// </summary>
  private void LoginWithFb() {
    Integration.SwitchPaymentSystem(PartnerKind.Facebook);
    SyncLoginButtons();
  }

  private void LoginWithOk() {
    Integration.SwitchPaymentSystem(PartnerKind.OkAndroid);
    SyncLoginButtons();
  }

  private void LoginWithGoogle() {
    Integration.SwitchPaymentSystem(PartnerKind.GooglePlus);
    SyncLoginButtons();
  }

  /// <summary>
  /// Every null button field is skipped, so a scene may wire any subset of them. Each button's
  /// active state mirrors its own Auth.CanLoginWith… check.
  /// </summary>
  internal void SyncLoginButtons() {
    if (callback != null) {
      callback();
    }

    if (fbLoginButton != null)
    {
      if (!Auth.CanLoginWithFacebook())
      {
        NGUITools.SetActive(fbLoginButton.gameObject, false);
      }
      else
      {
        NGUITools.SetActive(fbLoginButton.gameObject, true);
      }
    }

    if (okLoginButton != null)
    {
      if (!Auth.CanLoginWithOk())
      {
        NGUITools.SetActive(okLoginButton.gameObject, false);
      }
      else
      {
        NGUITools.SetActive(okLoginButton.gameObject, true);
      }


    }

    if (googleLoginButton != null)
    {
      if (!Auth.CanLoginWithGoogle())
      {
        NGUITools.SetActive(googleLoginButton.gameObject, false);
      }
      else
      {
        NGUITools.SetActive(googleLoginButton.gameObject, true);
      }

    }

    if (leaderBoardsButton != null) {
      // The leaderboard button is shown only when leaderboards are enabled and Google login is not
      // offered. In every other case it is hidden.
      if ( Integration.EnabledLeaderboards() && !Auth.CanLoginWithGoogle() ) {
        NGUITools.SetActive(leaderBoardsButton.gameObject, true);
      } else {
        NGUITools.SetActive(leaderBoardsButton.gameObject, false);
      }
    }

    if (loginButtonPanel != null)
    {
        // The whole panel follows the general Auth.CanLogin check, independently of the individual
        // buttons.
        if (Auth.CanLogin())
        {
            NGUITools.SetActive(loginButtonPanel, true);
        }
        else
        {
            NGUITools.SetActive(loginButtonPanel, false);
        }
    }
  }

  void Start()
  {
    // Runs after Awake, so click handlers and the event subscription are already in place.
    SyncLoginButtons();
  }

  void Awake()
  {
    // EventDelegate.Set replaces any delegates already on onClick, so each button has exactly this
    // one handler.
    if (fbLoginButton != null) {
      EventDelegate.Set(fbLoginButton.onClick, LoginWithFb);
    }

    if (okLoginButton != null) {
      EventDelegate.Set(okLoginButton.onClick, LoginWithOk);
    }

    if (googleLoginButton != null) {
      EventDelegate.Set(googleLoginButton.onClick, LoginWithGoogle);
    }

    if (leaderBoardsButton != null) {
      EventDelegate.Set(leaderBoardsButton.onClick, OpenLeaderboards);
    }

    // Paired with the removal in OnDestroy, so the event never calls into a destroyed instance.
    onChangeLoginState += SyncLoginButtons;
  }

  void OnDestroy()
  {
    onChangeLoginState -= SyncLoginButtons;
  }

  internal static void SyncAllLoginButtons()
  {
    // The small language selector is synced even when no login button instance is subscribed. The
    // null check skips the event in that case.
    LanguageSelectorSmall.Sync();

    // Найдем все кнопки логина
    if (onChangeLoginState != null) {
      onChangeLoginState();
    }
  }

  // Спрятать все кнопки логина навсегда
  public void HideAllButtons()
  {
    // Ignores Auth state and leaves leaderBoardsButton untouched. A later SyncLoginButtons will
    // set these buttons from Auth again.
    if (fbLoginButton != null)
    {
      NGUITools.SetActive(fbLoginButton.gameObject, false);
    }
    if (googleLoginButton != null)
    {
      NGUITools.SetActive(googleLoginButton.gameObject, false);
    }
    if (okLoginButton != null)
    {
      NGUITools.SetActive(okLoginButton.gameObject, false);
    }
    if (loginButtonPanel !=null)
    {
        NGUITools.SetActive(loginButtonPanel, false);
    }
  }


  void OpenLeaderboards() {
    Debug.Log("Opening leaderboards for:" + currentLevel);
    // Uses the Campaign and Index of the level last passed to SetLevelConfig.
    Integration.ShowLeaderboard(currentLevel.Campaign, currentLevel.Index);
  }

  public void SetLevelConfig(LevelConfig levelConfig) {
    currentLevel = levelConfig;
  }
}
