/*
 * Same language choice as the sprite version, but for an NGUI UITexture. It uses the Russian or
 * Dutch texture when that language is active and assigned, otherwise the English one. It refreshes
 * on Start, on each enable and on each language change.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TextureByLanguage : MonoBehaviour
{
	public Texture2D EnglishTexture;

	public Texture2D RussianTexture;

	public Texture2D DutchTexture;

	internal UITexture logoObject;

	private void Start()
	{
		this.logoObject = base.transform.GetComponent<UITexture>();
		this.UpdateLanguage();
	}

	private void OnEnable()
	{
		this.UpdateLanguage();
	}

	private void Awake()
	{
		GuiBase.onLanguageChange += new GuiBase.OnLanguageChange(this.UpdateLanguage);
	}

	private void OnDestroy()
	{
		GuiBase.onLanguageChange -= new GuiBase.OnLanguageChange(this.UpdateLanguage);
	}

	public void UpdateLanguage()
	{
		this.UpdateLanguage(null);
	}

	/// <summary>
	/// A passed texture replaces logoObject for later refreshes too. After each swap
	/// MakePixelPerfect resizes the widget to the new texture; when no texture matches, nothing
	/// changes.
	/// </summary>
	public void UpdateLanguage(UITexture newLogoObject)
	{
		if (newLogoObject != null)
		{
			this.logoObject = newLogoObject;
		}
		if (this.logoObject != null)
		{
			if (LanguageConfig.CurrentLanguage == Language.Russian && this.RussianTexture != null)
			{
				this.logoObject.mainTexture = this.RussianTexture;
				this.logoObject.MakePixelPerfect();
			}
			else if (LanguageConfig.CurrentLanguage == Language.Dutch && this.DutchTexture != null)
			{
				this.logoObject.mainTexture = this.DutchTexture;
				this.logoObject.MakePixelPerfect();
			}
			else if (this.EnglishTexture != null)
			{
				this.logoObject.mainTexture = this.EnglishTexture;
				this.logoObject.MakePixelPerfect();
			}
		}
	}
}
