/*
 * Lets a separate SpriteRenderer take its sprite from a shared SpriteByLanguage. It passes its own
 * renderer on Awake, on each enable and on each language change.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(SpriteRenderer))]
public class SpriteByLanguageLoader : MonoBehaviour
{
	public SpriteByLanguage textureByLanguage;

	private SpriteRenderer spriteRenderer;

	private void Awake()
	{
		this.spriteRenderer = base.gameObject.GetComponent<SpriteRenderer>();
		this.UpdateLanguage();
		GuiBase.onLanguageChange += new GuiBase.OnLanguageChange(this.UpdateLanguage);
	}

	private void OnDestroy()
	{
		GuiBase.onLanguageChange -= new GuiBase.OnLanguageChange(this.UpdateLanguage);
	}

	private void OnEnable()
	{
		this.UpdateLanguage();
	}

	public void UpdateLanguage()
	{
		if (this.textureByLanguage != null)
		{
			// This makes the renderer the shared component's logoObject, so that component's own
			// later refreshes update whichever loader ran last.
			this.textureByLanguage.UpdateLanguage(this.spriteRenderer);
		}
	}
}
