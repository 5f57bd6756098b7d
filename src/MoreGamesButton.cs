using UnityEngine;

/// <summary>
/// A "more games" link to the partner's page. It shows only while a page is set, and is gone for
/// good once the game starts.
/// </summary>
public class MoreGamesButton : MonoBehaviour
{
	public string url;
	bool removed = false;

	public void Sync()
	{
		NGUITools.SetActive(gameObject, !removed && !string.IsNullOrEmpty(url));
	}

	public void Remove()
	{
		removed = true;
		NGUITools.SetActive(gameObject, false);
	}

	void OnClick()
	{
		Application.OpenURL(url);
	}
}
