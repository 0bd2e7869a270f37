using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DOTweenUtils
{
    public static Tween DOToScale(tk2dSprite goldIcon, Vector3 arg1, float arg2)
    {
        throw new NotImplementedException();
    }
}
