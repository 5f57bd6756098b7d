/*
 * Picks and maintains the graphics quality level. On first run it estimates hardware speed from
 * fill rate and screen size. During play, ManualUpdate measures frame rate over 5 s and 30 s
 * windows, lowers quality on low fps and raises it on high fps. Every change goes through
 * SetQuality, which sets the engine level and DelayScale, swaps lights for extra ambient on the
 * lowest tiers, and tells each quality filter component to check itself again. ManualStart must
 * run before any measuring happens.
 */
using System.Collections.Generic;
using UnityEngine;

public static class QualityDetection
{
#region Public properties
	public const int DecreaseInterval = 5;
	public const int IncreaseInterval = 30;
#endregion
#region Private staff

	static Quality?		PrevQuality;
	static float		lastDecreaseTime = 0.0f;
	static float		lastIncreaseTime = 0.0f;

	static int increaseCount = 0;

	/// <summary>
	/// Sum of the directional light colors added to ambient on low tiers. It is kept together with
	/// originalAmbientLightning so the scene can be put back.
	/// </summary>
	static Color addLightning;
	static Color originalAmbientLightning;
	static HashSet<Light> DisabledLights = new HashSet<Light>();
	
	static DictionaryFixed<Quality, int> Migrations = new DictionaryFixed<Quality, int>();

	static RealTimer timerLow;
	static RealTimer timerHigh;
	
	static float fpsLow;
	static float fpsHigh;
	static int lastLowFrameNumber = 0;
	static int lastHighFrameNumber = 0;
	
	static float lastLowTime;
	static int skipCount;
#endregion

	public static bool AllowAutotuning = true;

	public static int GetMaxFPS() { return 100; }

	private static int HighFpsLimit()
	{
		return 45;
	}

	private static int LowFpsLimit()
	{
		// With autotuning on, a window under 30 fps lowers quality; with it off, only a window
		// under 15 fps does.
		if (IsAutotuneQuality())
			return IncreaseInterval;
		else
			return 15;
	}

	public static void AutoChooseQualityLevel()
	{
		Application.targetFrameRate = GetMaxFPS();
		
		// -1 means no saved choice. Detection then runs, and its result is applied with
		// overrideQuality false, so it is not stored and detection runs again on the next start.
		int qualityLevel = PlayerPrefs.GetInt("SelectedQualityLevel", -1);
		if (qualityLevel == -1)
		{
			ClearQualityTimers();
			qualityLevel = (int)DetectQuality();
		}

		SetQuality(qualityLevel, false, false);
	}

	public static int LoadQualityLevel()
	{
		// The default argument is evaluated before the lookup, so DetectQuality runs on every call
		// even when a level is saved.
		int qualityLevel = PlayerPrefs.GetInt("SelectedQualityLevel", (int)DetectQuality());
		return Mathf.Clamp(qualityLevel, (int)QualityLevel.MinQualityLevel, (int)QualityLevel.MaxQualityLevel);
	}

	public static bool IsAutotuneQuality() { return (PlayerPrefs.GetInt("AutotuneQuality", 1) != 0); }
	
	public static void SetAutotuneQuality(bool autodetectQuality)
	{
		PlayerPrefs.SetInt("AutotuneQuality", autodetectQuality ? 1 : 0);
		PlayerPrefs.Save();
	}
	
	public static void SetQuality(int selectedQualityLevel, bool applyExpensiveChanges = false, bool overrideQuality = true)
	{
		// Only the engine call is clamped. UpdateQualitySettings and the stored preference receive
		// the value as passed.
		QualitySettings.SetQualityLevel(Mathf.Clamp(selectedQualityLevel, (int)QualityLevel.MinQualityLevel, (int)QualityLevel.MaxQualityLevel), applyExpensiveChanges);
		UpdateQualitySettings(selectedQualityLevel);
		
		if (overrideQuality) {
			PlayerPrefs.SetInt("SelectedQualityLevel", selectedQualityLevel);
			PlayerPrefs.Save();
		}
	}
	
	private static void UpdateQualitySettings(int selectedQualityLevel)
	{
		switch((Quality)selectedQualityLevel) {
			case Quality.LegacyMobile:
				QualityLevel.DelayScale = 3;
				break;
			case Quality.CommonMobile:
				QualityLevel.DelayScale = 2;
				break;
			default:
				QualityLevel.DelayScale = 1;
				break;
		}
		
		#region Управление добавочным светом и отключением второстепенных источников
		// Lights change only when quality crosses the LegacyMobile boundary, which PrevQuality
		// tracks. Entering the low tier hides each active, enabled light's GameObject and adds
		// each directional light's color, times its intensity clamped to 0..1, to ambient. Leaving
		// it turns the recorded lights back on and restores the saved ambient.
		if (selectedQualityLevel <= (int)Quality.LegacyMobile)
		{
			if (!PrevQuality.HasValue || PrevQuality.Value > Quality.LegacyMobile) {
				foreach (Light light in Object.FindObjectsOfType(typeof(Light)))
				{
					if (light.gameObject.activeSelf && light.enabled) {
						light.gameObject.SetActive(false);
						DisabledLights.Add(light);
						if (light.type == LightType.Directional) {
							addLightning += light.color * Mathf.Clamp01(light.intensity);
						}
					}
				}
				originalAmbientLightning = RenderSettings.ambientLight;
				RenderSettings.ambientLight = RenderSettings.ambientLight + addLightning;
			}
		} else if (selectedQualityLevel > (int)Quality.LegacyMobile && PrevQuality.HasValue && PrevQuality.Value <= Quality.LegacyMobile)
		{
			foreach (Light light in DisabledLights) {
				if (light != null)
					light.gameObject.SetActive(true);
			}
			RenderSettings.ambientLight = originalAmbientLightning;
			addLightning = Color.black;
			DisabledLights.Clear();
		}
		#endregion
		
		PrevQuality = (Quality)selectedQualityLevel;
		
		// FindObjectsOfType returns only objects that are active. Lossless filters switch
		// themselves off, so they are reached through their own list instead.
		foreach (QualityFilter filter in Object.FindObjectsOfType(typeof(QualityFilter))) {
			filter.CheckFilter();
		}
		// Unity's overloaded null comparison also matches destroyed components, so filters whose
		// objects are gone are removed here. Looping over a copy keeps the loop valid if a
		// CheckFilter changes the list.
		QualityFilterLosslessList.RemoveAll(x => x == (QualityFilterLossless)null);
		foreach (QualityFilterLossless filter in new List<QualityFilterLossless>(QualityFilterLosslessList)) {
			filter.CheckFilter();
		}
		foreach (QualityGroup filter in Object.FindObjectsOfType(typeof(QualityGroup))) {
			filter.CheckFilter();
		}
		foreach (QualityGroup2 filter in Object.FindObjectsOfType(typeof(QualityGroup2))) {
			filter.CheckFilter();
		}
		foreach (InversedQualityGroup filter in Object.FindObjectsOfType(typeof(InversedQualityGroup))) {
			filter.CheckFilter();
		}
	}
	
	public static Quality DetectQuality()
	{
		float estimation = GetEstimation();
		// The estimate picks the highest threshold it reaches. For 100, the thresholds 0, 25 and
		// 75 pass and 105 stops the loop, giving level 2 before clamping.
		float[] thresholds = new float[7] { 0, 25, 75, 105, 150, 200, 400 };

		// This starting value is kept only when the estimate is below 0; otherwise the first
		// threshold replaces it.
		int detectedLevel = Screen.width > 1000 ? 0 : 1;

		for (int i = 0; i < thresholds.Length; ++i)
		{
			if (thresholds[i] > estimation) {
				break;
			}
			detectedLevel = i;
		}

		return (Quality)Mathf.Clamp(detectedLevel, (int)QualityLevel.MinQualityLevel, (int)QualityLevel.MaxQualityLevel);
	}

	public static float GetEstimation() {
		int shaderLevel = SystemInfo.graphicsShaderLevel;
		int graphicsPixelFill = SystemInfo.graphicsPixelFillrate;
		int graphicsMemMB = SystemInfo.graphicsMemorySize;
		int processorCount = SystemInfo.processorCount;

		// A negative fill rate means the platform reported none. A substitute is built from the
		// shader level, then multiplied by core count (x3 for 6 or more, x2 for 3 or more) and by
		// video memory (x2 at 512 MB or more, halved at 128 MB or less).
		if (graphicsPixelFill < 0) {
			if (shaderLevel < 10) {
                graphicsPixelFill = 1000;
            } else if (shaderLevel < 20) {
                graphicsPixelFill = 1300;
            } else if (shaderLevel < 30) {
                graphicsPixelFill = 2000;
            } else {
                graphicsPixelFill = 3000;
            }
			if (processorCount >= 6) {
                graphicsPixelFill *= 3;
            } else if (processorCount >= 3) {
                graphicsPixelFill *= 2;
            }
            if (graphicsMemMB >= 512)
                graphicsPixelFill *= 2;
            else if (graphicsMemMB <= 128)
                graphicsPixelFill /= 2;
		}

		int width = Screen.width;
		int height = Screen.height;
		// For example, 1920x1080 gives (2073600 + 120000) * 0.00003 = 65.8. A fill rate of 12000
		// then gives 12000 / 65.8 * 1.5, about 273, which DetectQuality maps to level 5.
		float pixelMulScreenRatio = (width * height + 120000) * 0.00003f;

		float estimatedFps = graphicsPixelFill / pixelMulScreenRatio;
		estimatedFps *= 1.5f;

		return estimatedFps;
	}
	#region Обработка FPS
	private static void ClearQualityTimers()
	{
		lastDecreaseTime = Time.realtimeSinceStartup;
		lastIncreaseTime = Time.realtimeSinceStartup;
		Migrations.Clear();
	}
	
	public static void ManualStart()
	{
		increaseCount = 0;
		ResetLowTimer();
		ResetHighTimer();
		
		switch (Application.platform) {
			case RuntimePlatform.OSXEditor:
			case RuntimePlatform.OSXPlayer:
			case RuntimePlatform.OSXWebPlayer:
			case RuntimePlatform.OSXDashboardPlayer:
				// On macOS platforms each fog distance d becomes 1 - d minus an offset. For
				// example, a start of 0.5 becomes 0.35.
				RenderSettings.fogStartDistance = 1.0f - RenderSettings.fogStartDistance - 0.15f;
				RenderSettings.fogEndDistance = 1.0f - RenderSettings.fogEndDistance - 0.35f;
				break;
		}
	}
	
	private static void ResetLowTimer()
	{
		lastLowFrameNumber = Time.frameCount;
		timerLow = new RealTimer(DecreaseInterval);
		lastLowTime = Time.realtimeSinceStartup;
	}

	private static void ResetHighTimer()
	{
		lastHighFrameNumber = Time.frameCount;
		timerHigh = new RealTimer(IncreaseInterval);
	}

	public static void ManualUpdate () {
		int qualitySetting = QualityLevel.GetLevel();
		
		if (qualitySetting >= (int)QualityLevel.MinQualityLevel + 1 && Utils.GetKeyDown(KeyCode.PageDown, true, false, false))
		{
			SetQuality(qualitySetting - 1);
		}
		if (qualitySetting < (int)QualityLevel.MaxQualityLevel && Utils.GetKeyDown(KeyCode.PageUp, true, false, false))
		{
			SetQuality(qualitySetting + 1);
		}
		
		// Before ManualStart the timers are null, so only the PageUp/PageDown shortcuts work.
		if (timerLow == null) {
			return;
		}
		
		float time = Time.realtimeSinceStartup;
		float deltaTime = time - lastLowTime;

		// если в игре были лаги долее 0.25 секунды то продолжить мониторинг смысла мало 
		// но стоит пропустить дабы не сбрасывать результат при основной работе
		if (deltaTime > 0.25f && skipCount < 10)
		{
			// Each counted stall moves the window's end back by the stall's length. Once 10 stalls
			// in a row have been counted, the counter resets and that frame is not shifted.
			timerLow.Shift(deltaTime);
			skipCount++;
		}
		else
		{
			skipCount = 0;
		}

		lastLowTime = time;

		if (timerLow.IsEnded())
		{
			var frames = Time.frameCount - lastLowFrameNumber;
			// The frame count is divided by the nominal window length. For example, 60 frames in 5
			// s is 12 fps, which is below either limit, so quality drops one level.
			fpsLow = frames / timerLow.duration;
			ResetLowTimer();
			
			// Lowering quality needs only AllowAutotuning, not IsAutotuneQuality. At the minimum
			// level, low fps turns vSync off instead.
			if (fpsLow < LowFpsLimit() && AllowAutotuning)
			{
				if (qualitySetting >= (int)QualityLevel.MinQualityLevel + 1) {
					lastDecreaseTime = Time.realtimeSinceStartup;
					qualitySetting -= 1;
					SetQuality(qualitySetting);
					string message = "Setting quality level to " + (Quality)qualitySetting + " because of low fps " + fpsLow + " (Time: " + lastDecreaseTime + "/" + lastIncreaseTime + ")";
					QualitySettings.vSyncCount = Mathf.Max(QualitySettings.vSyncCount, 1);
					
					Debug.Log(message);
				} else {
					QualitySettings.vSyncCount = 0;
				}
			}
		}

		if (timerHigh.IsEnded() && AllowAutotuning)
		{
			int frames = Time.frameCount - lastHighFrameNumber;
			fpsHigh = frames / timerHigh.duration;
			ResetHighTimer();
			
			// Raising quality needs autotune on, more than 45 fps over 30 s, room below
			// MaxQualityLevel, and fewer than 2 raises since ManualStart.
			if (IsAutotuneQuality() && fpsHigh > HighFpsLimit() && qualitySetting < (int)QualityLevel.MaxQualityLevel && increaseCount < 2)
			{
				int old = qualitySetting;
				qualitySetting++;
				increaseCount++;
				lastIncreaseTime = Time.realtimeSinceStartup;
				IncreaseMigration((Quality)qualitySetting);
				SetQuality(qualitySetting);
				string message = "Setting quality level " + (Quality)old + " -> " + (Quality)qualitySetting + " because of high fps " + fpsHigh;
				QualitySettings.vSyncCount = Mathf.Max(QualitySettings.vSyncCount, 1);
				
				Debug.Log(message);
			}
		}
	}
	
	private static void IncreaseMigration(Quality qualityLevel)
	{
		if (!Migrations.ContainsKey(qualityLevel)) {
			Migrations.Add(qualityLevel, 0);
		}
		Migrations[qualityLevel] += 1;
	}
	#endregion
	
	public static List<Quality> GetAllowedQualityLevels () {
		var result = new List<Quality>();
		for (Quality i = QualityLevel.MinQualityLevel; i <= QualityLevel.MaxQualityLevel; ++i) {
			result.Add(i);
		}
		return result;
	}

	public static void OnChangeScene() {
		// Forgets the old scene's lights without restoring ambient. Because PrevQuality is now
		// null, the next low-tier SetQuality counts as entering the tier and hides the new scene's
		// lights.
		DisabledLights.Clear();
		addLightning = Color.black;
		PrevQuality = null;
	}
	
	public static string Localize(Quality quality) {
		return Localization.Get(quality.ToString());
	}
#region Detecting qualityLevel

	public static List<QualityFilterLossless> QualityFilterLosslessList = new List<QualityFilterLossless>();

	#endregion
}
