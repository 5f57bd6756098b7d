/*
 * On OnClick, opens the url field through Utils.OpenURL.
 */
using UnityEngine;

public class GooglePlayIcon : MonoBehaviour
{
	public string url;

	private void Awake()
	{
	}

	private void OnClick()
	{
		Utils.OpenURL(url);
	}
}
