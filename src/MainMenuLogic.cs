// ==========================
// Логика игры: на главном экране
using UnityEngine;
using System.Collections.Generic;


// Обработка главного экрана игры
public class MainMenuLogic : MonoBehaviour {


    // Картинка "loading..." при входе в игру
    public GameObject loading;
    /// <summary>
    /// Hidden in Awake and revealed by ShowButtons once progress is ready or the connection fails.
    /// </summary>
    public MainMenuUi mainMenuButton;
    public AllLevels allLevels;
    /// <summary>
    /// Registered with PrefabLibrary at the end of Awake.
    /// </summary>
    public List<PrefabConfig> prefabConfig;


    // Cсылка на этот экземпляр
    public static MainMenuLogic Instance;
    // Загружена ли игра
    bool loaded = false;

    /// <summary>
    /// Reached only through the OnConnectionFailed and OnAuthorizationSuccessSaveReady callbacks.
    /// Setting loaded enables the F7–F9 keys in ProcessInput.
    /// </summary>
    void ShowButtons()
    {
        // Игра загружена
        loaded = true;

        // Спрячем "Загрузка..."
        if (loading != null)
        {
            NGUITools.SetActive(loading, false);
        }

        // Покажем кнопку "Начать игру"
        if (mainMenuButton)
        {
            mainMenuButton.Show();
        }
        // Runs after the menu is shown so every login button instance reflects the current Auth
        // state.
        LoginButtons.SyncAllLoginButtons();
    }


    // Вызывается при активации объекта
    void Awake()
    {
        // Game kind and pause are reset before levels are checked and the menu is prepared.
        GlobalLogic.CheckGameKind();
        GlobalLogic.ResetPause();
        // Проинициализируем всё
        if (allLevels != null)
        {
            allLevels.Check();
        }
        else
        {
            Debug.LogError("All levels = null!");
        }


        // The fade starts first. The menu object is then hidden and the loading picture shown
        // until ShowButtons reverses both.
        mainMenuButton.StartFade();
        NGUITools.SetActive(loading, true);
        NGUITools.SetActive(mainMenuButton.gameObject, false);

        // Проверим настройки
        GlobalSetup.CheckProjectSettings();

        // Assigned near the end of Awake, so Instance stays unset while the steps above run.
        Instance = this;    
  
        PrefabLibrary.Add(prefabConfig);        
    }

    // Вызывается перед первым выполнением Update()
    void Start()
    {
        Music.Play(MusicTrackKind.MainMenu);
        // Регистрация событий
        IntegrationCallbacks.OnProgressReady = OnAuthorizationSuccessSaveReady;
        IntegrationCallbacks.OnLoginFailed = OnLoginFailed;
        IntegrationCallbacks.OnConnectionFailed = OnConnectionFailed;
        // Refreshes every Ruby resource listener. The string names the caller for the listener
        // update.
        IntegrationCallbacks.OnRubiesChanged = () => { GuiBase.UpdateResourceListeners(ResourceType.Ruby,"IntegrationCallbacks.OnRubiesChanged - MainMenuLogic"); };
        IntegrationCallbacks.OnLoadFromBackup = OnLoadFromBackup;
        IntegrationCallbacks.OnFriendsReceived = OnFriendsReceived;
        IntegrationCallbacks.OnPaymentSystemInit = OnPaymentSystemInit;
        // Lets Integration refresh every live login button instance without referencing
        // LoginButtons itself.
        IntegrationCallbacks.SyncAllLoginButtons = LoginButtons.SyncAllLoginButtons;
        IntegrationCallbacks.ShowGiftsAndBonusesPopup = GlobalLogic.ShowGiftsAndBonusesPopup;

        Integration.Init();
        GlobalLogic.ClearTempBoosters();

        // Expects a ScreenManager on the same object. It then calls ResizeScreen on each size
        // change, and once immediately below.
        var screenManager = GetComponent<ScreenManager>();
        screenManager.onScreenSizeChanged = ResizeScreen;

        ResizeScreen();
    }

    public void ResizeScreen()
    {
        GuiBase.UpdateResizeKoef();
    }

    // Login
    public void OnLoginFailed(string message)
    {

    }

    public void OnConnectionFailed(string errorMessage)
    {
        // Можно играть без сети
        ShowButtons();
    }

    // Если произошла авторизация учетной записи
    public void OnAuthorizationSuccessSaveReady()
    {
        ShowButtons();
    }

    #region ==== Интеграция с Integration через персистентные ивенты типа OnLoadFromBackup в Integration

    public void ShowMyUIDPopup()
    {
        // Shows the display client id. Confirming opens a mail link whose subject is the bundle id
        // and whose body lists the display id, client id and game id.
        ConfirmPopup.ShowPopup(
          string.Format("UID: {0}", The.paymentService.GetClientIdToDisplay()),
          "Contact Support",
          () =>
          {
            Application.OpenURL(string.Format("mailto:support@studio.example?subject={0}&body={1}", 
                The.config.bundleID, 
                string.Format("My uid: {0} device id:{1} game: {2}", 
                    The.paymentService.GetClientIdToDisplay(),
                    The.paymentService.GetClientId(),
                    GlobalSetup.gameId)));
          },
          null
        );
    }

    public void OnLoadFromBackup()
    {
    }

    public void OnFriendsReceived()
    {
        GuiBase.UpdateResourceListeners(ResourceType.Friends,"OnFriendsReceived - MainMenuLogic");
    }

    // Если платежная система была инициализирована и готова к использованию
    public void OnPaymentSystemInit()
    {
    }
    #endregion

    //========= Игровой цикл
    void Update()
    {
        Cheats();
        ProcessInput();
    }

    void ProcessInput()
    {
        // Editor and level-loading hotkeys stay inactive until ShowButtons sets loaded.
        if (!loaded)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.F7))
        {
            ScenesLogic.LoadEditorButton();
        }
        if (Input.GetKeyDown(KeyCode.F8))
        {
            ScenesLogic.LoadUnCheckedLevelButton();
        }
        if (Input.GetKeyDown(KeyCode.F9))
        {
            ScenesLogic.LoadCheckedLevelButton();
        }
    }

    void Cheats()
    {
        // Cheats run every frame even before loading finishes. F6 saves progress and is read
        // through Utils.GetKeyDown rather than Input.
        if (Utils.GetKeyDown(KeyCode.F6)) {
            Saves.SaveProgress();
        }

        GlobalLogic.Cheats();
    }

    void OnGUI()
    {
        // Developer builds draw the lobby server address and client uid in one row.
        if (GlobalSetup.developer)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(ServerSetup.LobbyServerAddress);
            GUILayout.Label(Auth.GetClientUid());
            GUILayout.EndHorizontal();
        }
    }

    public static void Pause()
    {
    }

    public static void Unpause()
    {
    }
}
