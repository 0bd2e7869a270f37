using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CoopRankUpEffect : MonoBehaviour
{
    public Tween GetEffectTween()
    {
        throw new NotImplementedException();
    }
}
