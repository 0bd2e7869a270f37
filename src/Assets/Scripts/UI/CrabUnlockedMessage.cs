using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CrabUnlockedMessage
{
    public tk2dTextMesh messageText;

    public void Show(string message, tk2dSpriteData creatureThumbnailSprite)
    {
        throw new NotImplementedException();
    }
}
