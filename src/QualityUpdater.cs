using UnityEngine;

/// <summary>
/// Drives QualityDetection: chooses the level as the game starts, then each frame takes the quality
/// keys and the fps autotune, and resets the light bookkeeping when a scene loads. Placed in the
/// first scene; it lives across scene loads, one at a time.
/// </summary>
public class QualityUpdater : MonoBehaviour
{
	private static QualityUpdater instance;

	private string scene;

	void Awake()
	{
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		DontDestroyOnLoad(gameObject);
		QualityDetection.AutoChooseQualityLevel();
	}

	void Start()
	{
		scene = Application.loadedLevelName;
		QualityDetection.ManualStart();
	}

	void Update()
	{
		if (scene != Application.loadedLevelName)
		{
			scene = Application.loadedLevelName;
			QualityDetection.OnChangeScene();
		}
		QualityDetection.ManualUpdate();
	}
}
