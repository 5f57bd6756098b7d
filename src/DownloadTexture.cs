using UnityEngine;
using System.Collections;

/// <summary>
/// Attaching this script to a UITexture causes it to download and display a texture from the specified web address.
/// </summary>

[RequireComponent(typeof(UITexture))]
public class DownloadTexture : MonoBehaviour
{
	public string url = "http://www.yourwebsite.com/logo.png";
	Texture2D mTex;

	/// <summary>
	/// Start the download.
	/// </summary>

	IEnumerator Start ()
	{
		WWW www = new WWW(url);
		// Waits for the download to finish before the texture is read.
		yield return www;
		mTex = www.texture;

		if (mTex != null)
		{
			UITexture ut = GetComponent<UITexture>();
			ut.mainTexture = mTex;
			ut.MakePixelPerfect();
		}
		www.Dispose();
	}

	/// <summary>
	/// Clean up the texture.
	/// </summary>

	void OnDestroy ()
	{
		// A texture made from a download is not freed with the object, so it is destroyed here.
		if (mTex != null) Destroy(mTex);
	}
}
