/*
 * Picks monster portrait sprites for versus screens and applies them, choosing at random between
 * each set's main and alternative sprite. Sprite sets come from PrefabLibrary by monster kind and
 * image kind. When none exists, the kind is swapped for its persReplacement entry, looked up
 * again, and the swapped kind is handed back through ref. SetTextures keeps the two sides apart:
 * identical kinds move the right side to its replacement, and a same-character pair gets opposite
 * sprite choices.
 */
using UnityEngine;
using System.Collections.Generic;

public static class VersusImages
{
	static Dictionary<MonsterKind, MonsterKind> persReplacement;

	static VersusImages()
	{
		persReplacement = new Dictionary<MonsterKind, MonsterKind>();

		Dictionary<MonsterKind, MonsterKind> bothWays = new Dictionary<MonsterKind, MonsterKind>();
		// Copies each entry in both directions so that a kind and its replacement find each other;
		// the first mapping for a key is kept.
		foreach (var entry in persReplacement)
		{
			if (!bothWays.ContainsKey(entry.Key))
				bothWays.Add(entry.Key, entry.Value);
			if (!bothWays.ContainsKey(entry.Value))
				bothWays.Add(entry.Value, entry.Key);
		}
		persReplacement = bothWays;
	}
	 
    
    static bool IsSameChar(MonsterKind mon1, MonsterKind mon2)
	{
		if(mon1 == mon2) return true;

        MonsterKind mon2Replacement;
		if ( persReplacement.TryGetValue(mon2, out mon2Replacement) )
		{
			return mon1 == mon2Replacement;
		}
		return false;
	}

	static bool SetTexture(UI2DSprite holder, MonsterTextureAlternative textureSet, bool takeOriginal)
    {
        if (textureSet != null)
        {
            holder.sprite2D = textureSet.GetCharTexture(takeOriginal);

            // MakePixelPerfect resizes the widget to the sprite, so height-based aspect is freed
            // for that call and the old height restored afterwards, letting the width follow the
            // new sprite.
            if (holder.keepAspectRatio == UIWidget.AspectRatioSource.BasedOnHeight)
            {
				int height = holder.height;
				holder.keepAspectRatio = UIWidget.AspectRatioSource.Free;
                holder.MakePixelPerfect();
                holder.keepAspectRatio = UIWidget.AspectRatioSource.BasedOnHeight;
                holder.height = height;
            }
            else
            {
				holder.MakePixelPerfect();
            }
                
			NGUITools.SetActive(holder.gameObject, true);

            return true;
        }
        else
        {
			// A missing set hides the holder and returns false.
			NGUITools.SetActive(holder.gameObject, false);
		} 
		return false;
	}

     
    public static void SetTexture(UI2DSprite holder, ref MonsterKind monsterKind, VersusImageKind versusImageKind)
   {
		MonsterTextureAlternative monSet = GetTextureSet(ref monsterKind, versusImageKind);
		SetRandomTexture(holder, monSet);
	}

    static MonsterTextureAlternative GetTextureSet(ref MonsterKind monsterKind, VersusImageKind versusKind)
    {
        MonsterTextureAlternative monSet = PrefabLibrary.GetVersusImage(monsterKind, versusKind);

        if (monSet == null && GetAlternative(ref monsterKind))
        {
            monSet = PrefabLibrary.GetVersusImage(monsterKind, versusKind);
        }

		return monSet;
	}

	static public bool GetAlternative(ref MonsterKind monsterKind)
	{
        MonsterKind replacement;
        if (persReplacement.TryGetValue(monsterKind, out replacement))
        {
			monsterKind = replacement;
			return true;
		}
		return false;
	}

	static void SetRandomTexture(UI2DSprite holder, MonsterTextureAlternative textureSet)
	{
		// Range(0, 2) returns 0 or 1, so each choice is an even chance.
		bool takeOriginal = UnityEngine.Random.Range(0, 2) < 1;
		SetTexture(holder, textureSet, takeOriginal);
	}

	 
    public static void SetTextures(UI2DSprite leftTexture, UI2DSprite rightTexture, ref MonsterKind leftPers, ref MonsterKind rightPers, VersusImageKind versusKind)
    {
		if (leftPers == rightPers)
			GetAlternative(ref rightPers);
        
		bool takeOriginalLeft = UnityEngine.Random.Range(0, 2) < 1;
		bool takeOriginalRight = takeOriginalLeft;

		// The same character on both sides takes opposite sprites so the two images differ.
		if (IsSameChar(leftPers, rightPers))
			takeOriginalRight = !takeOriginalRight;
		else
			takeOriginalRight = UnityEngine.Random.Range(0, 2) < 1;

        SetTexture(leftTexture, GetTextureSet(ref leftPers, versusKind), takeOriginalLeft);
		SetTexture(rightTexture, GetTextureSet(ref rightPers, versusKind), takeOriginalRight);
	}

	public static void SetSingleTexture(UI2DSprite leftTexture, MonsterKind leftPers, GameObject leftCornerObject, VersusImageKind versusImageKind)
	{
		bool takeOriginalLeft = UnityEngine.Random.Range(0, 2) < 1;
        // Also hides the corner object when no sprite set was found.
        if (SetTexture(leftTexture, GetTextureSet(ref leftPers, versusImageKind), takeOriginalLeft) == false)
			NGUITools.SetActive(leftCornerObject, false);
	}
}
