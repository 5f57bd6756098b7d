/*
 * Per-frame housekeeping component. It toggles fullscreen on a Return key check and measures the
 * frame rate over windows of about one second of real time, drawing it when GlobalSetup.showFps is
 * set. When enabled, it routes Unity log messages through HandleLog, which reports errors to
 * StatisticCollector except for three known network messages and echoes every message back by its
 * log type. Losing focus can pause the game and open the options panel. Regaining focus undoes
 * both only when this component did the pausing.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;

public class CommonScript : MonoBehaviour
{
    /// <summary>
    /// Length in seconds of each FPS measurement window.
    /// </summary>
    private const float UpdateInterval = 1f;
    internal string stringFPS;
    internal float fps;
    private int frames;
    private float lastUpdate;

    private GUIStyle style;

    /// <summary>
    /// Static, so it is shared by all instances; set only when this component paused the game
    /// itself, so regaining focus does not undo a pause the player opened from the options panel.
    /// </summary>
    private static bool automaticLoseFocus = false;

    private void Awake()
    {
    }

    // Use this for initialization
    private void Start()
    {
        // realtimeSinceStartup ignores Time.timeScale, so the window keeps advancing whatever the
        // time scale is.
        lastUpdate = Time.realtimeSinceStartup;
        frames = 0;
        // -1 marks that no window has completed yet; stringFPS stays null until the first one
        // does.
        fps = -1f;
        style = new GUIStyle();
        style.fontSize = 40;
    }

    // Update is called once per frame
    private void Update()
    {
        if (Utils.GetKeyDown(KeyCode.Return, false, true))
        {
            Utils.ToggleFullscreen();
        }
        UpdateFPS();
    }
    private void UpdateFPS()
    {
        var realTime = Time.realtimeSinceStartup - lastUpdate;
        ++frames;
        // Example: 62 frames over 1.03 s gives fps of about 60.2, shown as "FPS: 60"; the count
        // and window then restart.
        if (realTime > UpdateInterval)
        {
            fps = frames / realTime;
            stringFPS = string.Format("FPS: {0}", Mathf.RoundToInt(fps));

            lastUpdate = Time.realtimeSinceStartup;
            frames = 0;
        }
    }

    private void OnGUI()
    {
        if (GlobalSetup.showFps)
        {
            GUILayout.BeginHorizontal();
            GUILayout.Label(stringFPS, style);
            GUILayout.EndHorizontal();
        }
    }

    private void OnEnable()
    {
        Application.RegisterLogCallback(HandleLog);
    }

    private static void HandleLog(string logString, string stackTrace, LogType type)
    {
        if (type == LogType.Exception || type == LogType.Assert || type == LogType.Error)
        {
            // Messages containing any of these three network fragments skip statistics reporting
            // but are still echoed below.
            if (!logString.Contains("because the networkView 'AllocatedID:") && !logString.Contains("not found during lookup") && !logString.Contains("Couldn't perform remote Network.Destroy"))
            {
                StatisticCollector.Error(type, logString, stackTrace, false);
            }
        }
        // Re-logs through Debug at the matching level; any other log type goes out as an error.
        switch (type)
        {
            case LogType.Assert:
            case LogType.Error:
            case LogType.Exception:
                Debug.LogError(logString);
                break;
            case LogType.Warning:
                Debug.LogWarning(logString);
                break;
            case LogType.Log:
                Debug.Log(logString);
                break;
            default:
                Debug.LogError(logString);
                break;
        }

    }

    public void OnApplicationFocus(bool focusStatus)
    {
        if (GlobalSetup.pauseOnLostFocus)
        {
            // Pauses only when the options panel is not already open and the session is not a bot;
            // ToggleOptions then opens the panel.
            if (!focusStatus && !LanguageSelectorSmall.instance.optionPanelShown && !GlobalSetup.bot)
            {
                automaticLoseFocus = true;
                GlobalLogic.Pause();
                LanguageSelectorSmall.instance.ToggleOptions(null);
            }
            else if (focusStatus && automaticLoseFocus && LanguageSelectorSmall.instance.optionPanelShown)
            {
                // Reached only if this component did the pausing and the panel is still shown; the
                // flag is cleared first, then the game resumes and the panel closes.
                automaticLoseFocus = false;
                GlobalLogic.Unpause();
                LanguageSelectorSmall.instance.ToggleOptions(null);
            }
        }
    }
}
