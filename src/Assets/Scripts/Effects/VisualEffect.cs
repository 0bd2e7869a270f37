using System;
using UnityEngine;
using DG.Tweening;

// Base of the one-shot effects: keeps the caller's complete and trigger handlers, which the effect fires once each.
public class VisualEffect : MonoBehaviour
{
    private Action onComplete;
    private Action onTrigger;

    public virtual void PlayEffect(Action onCompleteHandler = null, Action onTriggerHandler = null)
    {
        onComplete = onCompleteHandler;
        onTrigger = onTriggerHandler;
    }

    public virtual void StopEffect()
    {
        DOTween.Kill(this);
    }

    public void InvokeCompleteEvent()
    {
        Action handler = onComplete;
        onComplete = null;
        if (handler != null)
        {
            handler();
        }
    }

    public void InvokeTriggerEvent()
    {
        Action handler = onTrigger;
        onTrigger = null;
        if (handler != null)
        {
            handler();
        }
    }
}
