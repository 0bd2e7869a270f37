/*
 * Plays a line flash: the sliced sprite fades in over 0.5 seconds and out over 1.5 seconds, then
 * the completion handler runs and the object deactivates.
 */
using System;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class BingoLineCompleteEffect : VisualEffect
{
    public tk2dSlicedSprite lineSprite;

    private Vector3 leftEnd;
    private Vector3 rightEnd;

    public void SetLength(float length)
    {
        lineSprite.SetDimensionX(length);
    }

    public override void PlayEffect(Action onCompleteHandler, Action onTriggerHandler)
    {
        base.PlayEffect(onCompleteHandler, onTriggerHandler);

        // Reset to transparent so each play starts the fade-in from zero.
        lineSprite.SetAlpha(0f);
        DOTween.Sequence()
            .Append(lineSprite.DOToAlpha(1f, 0.5f))
            .Append(lineSprite.DOToAlpha(0f, 1.5f))
            .OnComplete(() =>
            {
                // The handler may be null; the object is hidden either way.
                if (onCompleteHandler != null)
                    onCompleteHandler();
                gameObject.SetActiveWithCheck(false); ;
            });
        gameObject.SetActiveWithCheck(true);
    }
}
