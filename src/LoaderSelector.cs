/*
 * At startup, the PC loader is activated and the Android, web and Flash loaders are deactivated,
 * so only its LoaderLogic runs.
 */
using UnityEngine;

public class LoaderSelector : MonoBehaviour
{
	public LoaderLogic androidLoader;
	public LoaderLogic pcLoader;
	public LoaderLogic webLoader;
	public LoaderLogic flashLoader;

	private void OnGUI()
	{
		// Dummy!
		GUI.Button(new Rect(-3, -3, 4, 4), string.Empty);
	}
	
	private void Awake()
	{	
		NGUITools.SetActive(androidLoader.gameObject, false);
		NGUITools.SetActive(webLoader.gameObject, false);
		NGUITools.SetActive(flashLoader.gameObject, false);
		
		NGUITools.SetActive(pcLoader.gameObject, true);
		
		Debug.Log("Starting UNITY_STANDALONE loader");
	}
}
