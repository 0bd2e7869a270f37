using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ReceiveGemEffect
{
    public int gemAmount;

    public int gemCount;

    public void PlayEffect()
    {
        throw new NotImplementedException();
    }
}
