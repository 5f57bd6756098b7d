using UnityEngine;

/// <summary>
/// A hidden object that survives scene loads and runs the coroutines of static classes
/// (timeouts, scene loads, Integration.StartCoroutine).
/// </summary>
public class CoroutineHost : MonoBehaviour
{
	private static CoroutineHost instance;

	public static CoroutineHost Instance
	{
		get
		{
			if (instance == null)
			{
				GameObject go = new GameObject("_CoroutineHost");
				DontDestroyOnLoad(go);
				instance = go.AddComponent<CoroutineHost>();
			}
			return instance;
		}
	}
}
