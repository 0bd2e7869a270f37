using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SlidingMessage
{
    public void HideMessage()
    {
        throw new NotImplementedException();
    }

    public void SetMessage(string message, tk2dSpriteData iconSpriteData)
    {
        throw new NotImplementedException();
    }

    public void ShowMessage(float arg0)
    {
        throw new NotImplementedException();
    }
}
