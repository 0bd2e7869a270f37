using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Obstacle
{
    public void Hide()
    {
        throw new NotImplementedException();
    }

    public void Show(float tweenDuration)
    {
        throw new NotImplementedException();
    }
}
