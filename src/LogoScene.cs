/*
 * Plays a one-time splash logo. Awake hides the object unless the partner is Nopay or the logo was
 * already shown, and starts the logo black. Start builds a file URL next to the application's data
 * folder and loads it with a WWW coroutine. A loaded texture, or fallbackTexture on error, goes to
 * SetTexture, which fades in, holds, fades back to black and then calls StartTweeners. An error
 * with no fallback calls StartTweeners directly. StartTweeners shrinks the loader, fades the logo
 * out, deactivates the object and starts the follow-up tween and sound.
 */
using System.Collections;
using UnityEngine;

public class LogoScene : Script
{

  public UITexture Logo;
  public UITweener afterTweenerStart1;
  public AudioClip afterSound;
  public GameObject loader;
  public Texture2D fallbackTexture;

  /// <summary>
  /// Static, so it outlives scene reloads. Start sets it on the first run, which blocks every later
  /// display.
  /// </summary>
  static bool shown = false; ///< Флаг того что уже показали

  public void ResizeScreen()
  {
    GuiBase.UpdateResizeKoef();
  }



  void LogoSceneManualStart()
  {
    // Resizing happens only when a ScreenManager sits on the same object. Its handler is assigned
    // before the first ResizeScreen call.
    var screenManager = GetComponent<ScreenManager>();
    if (screenManager != null)
    {
      screenManager.onScreenSizeChanged = ResizeScreen;
      GuiBase.CheckOrAddUIRoot();
      screenManager.ResizeScreen();
    }
  }


  void Awake()
  {
    // Deactivating here keeps Unity from calling Start, so nothing is loaded for other partners.
    if (PartnerSetup.partner != PartnerKind.Nopay)
    {
      NGUITools.SetActive(gameObject, false);
    }

    if (shown)
    {
      NGUITools.SetActive(gameObject, false);
    }

    // default texture is black screen



    Logo.color = Color.black;
  }

  void Start()
  {    
    if (!shown)
    {
      shown = true;
      LogoSceneManualStart();

      var logoURL = "";
      var editorPath = Application.dataPath;
      // On macOS the data path lies inside the app bundle's Contents, so "/../../" reaches the
      // bundle's folder. On Windows it is the _Data folder, so "/../" reaches the executable's
      // folder.
      if (Application.platform == RuntimePlatform.OSXPlayer)
      {
         editorPath += "/../../";
      } 
      else if (Application.platform == RuntimePlatform.WindowsPlayer)
      {
        editorPath += "/../";
      }

      // In the editor the data path is the project's Assets folder, and the splash image is read
      // from there.
      if (Application.isEditor)
      {
        logoURL = "file://" + editorPath + "/SplashScreens/iPadHighResPortraitSplashScreen1536x2048.png";
      }
      else
      {
        logoURL = "file://" + editorPath + "/logo/logo.jpg";
      }
      Debug.Log("LogoScene: " + logoURL);

      StartCoroutine(StartDownload(logoURL));
    }
  }

  IEnumerator StartDownload(string url)
  {
    Debug.Log("StartDownload: " + url);

    var www = new WWW(url);
    // Yielding the WWW object suspends the coroutine until the load finishes or fails.
    yield return www;
    Debug.Log("FiishDownload: " + url +" "+ (www.error));

    if (www.error != null)
    {
      Debug.Log(www.error);
      if (fallbackTexture != null)
      {
        SetTexture(fallbackTexture);
      }
      else
      {
        // Запустим все твинны
        StartTweeners();
      }
      www.Dispose();
    }
    else
    {
      var mTex = www.texture;
      if (mTex != null)
      {
        SetTexture(mTex);
      }
      www.Dispose();
    }

  }

  void SetTexture(Texture2D mTex) {
    Logo.mainTexture = mTex;

    // Fades the logo from black to white over 1 second. The true passed with each onFinished
    // handler makes it fire once.
    var fadeIn = TweenColor.Begin(Logo.gameObject, 1, Color.white);
    fadeIn.from = Color.black;

    EventDelegate.Set(fadeIn.onFinished, (() =>
    {
      var fadeOut = TweenColor.Begin(Logo.gameObject, 1, Color.black);
      // The 5-second delay keeps the logo fully visible before the 1-second fade back to black.
      fadeOut.delay = 5;
      // изменим цвет обратно на черный
      EventDelegate.Set(fadeOut.onFinished, StartTweeners, true);

    }), true);
  }

  void StartTweeners()
  {
    TweenScale.Begin(loader, 2, Vector3.zero).method = UITweener.Method.EaseIn;
    // The loader shrinks over 2 seconds while the logo waits 1 second and fades for 1 second. Both
    // end about 2 seconds in, which matches the 2000 ms delay before afterSound.
    var tweenFade = TweenAlpha.Begin(Logo.gameObject, 1, 0);
    tweenFade.delay = 1;
    EventDelegate.Set(tweenFade.onFinished, (() =>
     {
       NGUITools.SetActive(gameObject, false);
     }), true);

    if (afterTweenerStart1 != null)
    {
      afterTweenerStart1.ResetToBeginning();
      afterTweenerStart1.PlayForward();
    }

    if (afterSound != null)
    {
      UIUtils.SetTimeout(() => { NGUITools.PlaySound(afterSound); }, 2000);
    }
  }
}
