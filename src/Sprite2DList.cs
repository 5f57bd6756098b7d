/*
 * Switches a UI2DSprite by sprite name. The sprites list is indexed into a name dictionary, built
 * in Awake or by CheckAtlas while the dictionary is empty, and SetSprite looks names up there.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// спрайт лист для 2d спрайтов, помогает менять нужный спрайт
/// 2d spritet list helper
/// </summary>
[ExecuteInEditMode]
public class Sprite2DList : MonoBehaviour
{
    public UI2DSprite sprite2d;
    private string spriteName;
    private bool rebuildAtlas = false;

    public List<Sprite> sprites = new List<Sprite>();
    private Dictionary<string, Sprite> spritesDics = new Dictionary<string, Sprite>();

    void Awake()
    {
        CheckAtlas();
    }

    internal void SetSprite(string newSpriteName)
    {
        if(sprite2d != null)
        {
            var spr = (Sprite)null;
            spriteName = newSpriteName;

            // An unknown name leaves spr null, which clears the UI2DSprite.
            if(spritesDics.TryGetValue(spriteName, out spr))
            {
            }

            sprite2d.sprite2D = spr;

        }
    }

    internal void CheckAtlas()
    {
        // Once the dictionary has entries, sprites added to the list later are not indexed by this
        // check.
        if(rebuildAtlas || (spritesDics.Count == 0 && sprites.Count > 0))
        {
            CreateAtlas();
        }
    }

    private void CreateAtlas()
    {
        spritesDics.Clear();
        foreach (var spr in sprites)
        {
            if(spr != null)
            {
                var name = spr.name;
                // The first sprite with a given name is kept; later duplicates are only logged.
                if (spritesDics.ContainsKey(name) == false)
                {
                    spritesDics.Add(name, spr);
                }
                else
                {
                    Debug.LogError("Atlas 2d already contains sprite:"+name);
                }
            }
        }

    }
}
