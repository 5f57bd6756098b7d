/*
 * Holds a monster kind's main sprite and an optional alternative, and returns main when the
 * original is asked for or no alternative is set.
 */
using UnityEngine;
using System;

[Serializable]
public class MonsterTextureAlternative
{
    public MonsterKind monsterKind;
    public Sprite main;
    internal Sprite alternative;

    internal Sprite GetCharTexture(bool takeOriginal)
    {
		if (takeOriginal == true || alternative == null)
		{
			return main;
		}
		return alternative;
	}
}
