/*
 * Shows a glowing line while the effect runs: PlayEffect activates the game object and StopEffect
 * deactivates it, each after the base call, and SetLength sets the sprite's X size.
 */
using System;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class BoostedRuneLineGlowEffect : VisualEffect
{
    public tk2dSlicedSprite lineSprite;
    public AlphaLoopTween alphaLoopTween;

    private Vector3 leftEnd;
    private Vector3 rightEnd;

    public void SetLength(float length)
    {
        lineSprite.SetDimensionX(length);
    }

    public override void PlayEffect(Action onCompleteHandler, Action onTriggerHandler)
    {
        base.PlayEffect(onCompleteHandler, onTriggerHandler);

        gameObject.SetActiveWithCheck(true); ;
    }

    public override void StopEffect()
    {
        base.StopEffect();

        gameObject.SetActiveWithCheck(false);

    }
}
