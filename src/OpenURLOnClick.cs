using UnityEngine;

/// <summary>
/// Attaching this script to a UILabel will let you open the specified URL when the label gets clicked on.
/// You can insert hyperlinks into your label's text by using the [url=http://my.website.com/]label text here, can contain spaces[/url] syntax.
/// For example: "Hello [url=http://google.com/]guys[/url]! How are you?"
/// </summary>

public class OpenURLOnClick : MonoBehaviour
{
	void OnClick ()
	{
		UILabel lbl = GetComponent<UILabel>();

		if (lbl != null)
		{
			// Finds the link under the last click point; clicks on plain text open nothing.
			string url = lbl.GetUrlAtPosition(UICamera.lastWorldPosition);
			if (!string.IsNullOrEmpty(url)) Application.OpenURL(url);
		}
	}
}
