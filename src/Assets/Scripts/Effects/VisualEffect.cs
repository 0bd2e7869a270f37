using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class VisualEffect : MonoBehaviour
{
    public void InvokeCompleteEvent()
    {
        throw new NotImplementedException();
    }

    public void InvokeTriggerEvent()
    {
        throw new NotImplementedException();
    }

    public virtual void PlayEffect(Action onCompleteHandler = default, Action onTriggerHandler = default)
    {
        throw new NotImplementedException();
    }

    public virtual void StopEffect()
    {
        throw new NotImplementedException();
    }
}
