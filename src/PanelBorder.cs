/*
 * Sets up the panel frame sprite on the same object. ApplyGuiSettings copies the sprite type and
 * centre fill type from GuiSettings. SetSprite switches between the normal and big frame names to
 * match PanelType, but only when the atlas holds the target sprite.
 */
using UnityEngine;
using System;

[ExecuteInEditMode]
public class PanelBorder : MonoBehaviour {
	public enum Type {Default, Big}
	public Type PanelType = Type.Default;

	public void ApplyGuiSettings(GuiSettings g)
	{
		UISprite border = GetComponent<UISprite>();
		border.centerType = g.PanelBorderCenter;
		border.type = g.PanelBorderType;

		switch (g.PanelBorderType)
		{
			case UIBasicSprite.Type.Simple:
				break;
			case UIBasicSprite.Type.Sliced:
				break;
			case UIBasicSprite.Type.Tiled:
				break;
			case UIBasicSprite.Type.Filled:
                break;
            // Only the Advanced type changes the edges, setting all four to tiled. Other types
            // keep their edge settings as they are.
            case UIBasicSprite.Type.Advanced:
                border.leftType = UIBasicSprite.AdvancedType.Tiled;
                border.rightType = UIBasicSprite.AdvancedType.Tiled;
                border.topType = UIBasicSprite.AdvancedType.Tiled;
                border.bottomType = UIBasicSprite.AdvancedType.Tiled;
				break;
				
		}
	}

    public void SetSprite()
    {
        UISprite sprite = gameObject.GetComponent<UISprite>();
        switch (PanelType)
        {
            case Type.Default:
                if (sprite.spriteName == "panel-big-frame")
                {
                    if (sprite.atlas.GetSprite("panel-frame") != null)
                        sprite.spriteName = "panel-frame";
                }
                break;
            case Type.Big:
                // If the big frame is set but missing from the atlas, the code first falls back to
                // panel-frame. The check below then finds no big sprite and leaves panel-frame in
                // place.
                if (sprite.spriteName == "panel-big-frame" && (sprite.GetAtlasSprite() == null))
                {
                    sprite.spriteName = "panel-frame";
                }
            
                if (sprite.spriteName == "panel-frame")
                {
                    if (sprite.atlas.GetSprite("panel-big-frame") != null)
                        sprite.spriteName = "panel-big-frame";
                }
                break;
        }
	}
}
