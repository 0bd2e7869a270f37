/*
 * Stores a sprite as a serializable collection-plus-index pair and applies it to tk2d sprites.
 */
using System;
using UnityEngine;

[Serializable]
public struct tk2dSpriteData
{
	public String SpriteName
	{
		get
		{
			return Collection.spriteDefinitions[Index].name;
		}
	}

	public tk2dSpriteCollectionData Collection;
	public int Index;
}

public static class tk2dSpriteDataExtension
{
    public static void SetSprite(this tk2dBaseSprite sprite, tk2dSpriteData spriteData)
	{
		// A null collection leaves the sprite as is, and an identical collection and index skip
		// the call.
		if (spriteData.Collection != null)
		{
            if (sprite.Collection == spriteData.Collection && sprite.spriteId == spriteData.Index)
                return;			    
			sprite.SetSprite(spriteData.Collection, spriteData.Index);
		}
	}
}
