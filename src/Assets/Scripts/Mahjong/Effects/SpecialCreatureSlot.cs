using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SpecialCreatureSlot
{
    public tk2dSpriteData CreatureThumbnailSprite;

    public bool IsLocked;

    public List<string> UnlockedSkins;

    public SkinData GetSkinData(string arg0)
    {
        throw new NotImplementedException();
    }
}
