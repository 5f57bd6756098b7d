/*
 * Swaps a SpriteRenderer's sprite to match the current language. It uses the Russian or Dutch
 * sprite when that language is active and its sprite is assigned, otherwise the English one. It
 * refreshes on Start, on each enable and on GuiBase.onLanguageChange.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SpriteByLanguage : MonoBehaviour
{
	public Sprite EnglishTexture;

	public Sprite RussianTexture;

	public Sprite DutchTexture;

	internal SpriteRenderer logoObject;

	private void Start()
	{
		// logoObject stays null until Start, so a language change before then does nothing.
		this.logoObject = base.transform.GetComponent<SpriteRenderer>();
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
	/// A non-null renderer replaces logoObject for good, so later refreshes target the last
	/// renderer passed in. With no English sprite assigned, the fallback leaves the current sprite
	/// as it is.
	/// </summary>
	public void UpdateLanguage(SpriteRenderer newLogoObject)
	{
		if (newLogoObject != null)
		{
			this.logoObject = newLogoObject;
		}
		if (this.logoObject != null)
		{
			if (LanguageConfig.CurrentLanguage == Language.Russian && this.RussianTexture != null)
			{
				this.logoObject.sprite = this.RussianTexture;
			}
			else if (LanguageConfig.CurrentLanguage == Language.Dutch && this.DutchTexture != null)
			{
				this.logoObject.sprite = this.DutchTexture;
			}
			else if (this.EnglishTexture != null)
			{
				this.logoObject.sprite = this.EnglishTexture;
			}
		}
	}
}
