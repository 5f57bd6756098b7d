/*
 * Feeds this object's UITexture to a shared TextureByLanguage on Awake, on each enable and on each
 * language change, so several widgets can use one set of textures. The last texture passed stays
 * that component's target.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(UITexture))]
public class TextureByLanguageLoader : MonoBehaviour
{
	public TextureByLanguage textureByLanguage;

	private UITexture texture;

	private void Awake()
	{
		this.texture = base.gameObject.GetComponent<UITexture>();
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
			this.textureByLanguage.UpdateLanguage(this.texture);
		}
	}
}
