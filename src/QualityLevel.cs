/*
 * Shared quality helpers. GetLevel clamps the engine's quality index to TopMobile..the project's
 * configured maximum, and QualityDetection sets DelayScale to 3, 2 or 1 depending on the level.
 */
using UnityEngine;

public class QualityLevel {
	public const int QualityCount = 7;
	public static int DelayScale = 1;

	public static readonly Quality MinQualityLevel = Quality.TopMobile;
    /// <summary>
    /// Read from the project config once, when the type is initialized.
    /// </summary>
    public static readonly Quality MaxQualityLevel = GlobalSetup.projectConfig.MaxQuality;

	public static bool IsAtmost(Quality q) {
		return QualityLevel.GetLevel() <= (int)q;
	}
	
	public static bool IsAtleast(Quality q) {
		return QualityLevel.GetLevel() >= (int)q;
	}
	
	public static int GetLevel() {
        return Mathf.Clamp(QualitySettings.GetQualityLevel(), (int)MinQualityLevel, (int)MaxQualityLevel);
	}
	
	public static Quality GetQualityLevel() {
		return (Quality)GetLevel();
	}
}
