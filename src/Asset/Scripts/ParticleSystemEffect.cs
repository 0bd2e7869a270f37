using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ParticleSystemEffect
{
    public void PlayEffect(Action arg0, Action arg1)
    {
        throw new NotImplementedException();
    }

    public void StopEffect()
    {
        throw new NotImplementedException();
    }
}
