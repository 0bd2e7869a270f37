/*
 * Pops a sprite from zero to full scale in 0.2 s, fades it out over 1 s, then deactivates the
 * object.
 */
using System;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class BloodEffect : VisualEffect
{
    public tk2dBaseSprite sprite;

    public override void PlayEffect(Action onCompleteHandler, Action onTriggerHandler)
    {
        base.PlayEffect(onCompleteHandler, onTriggerHandler);

        // Scale and alpha are reset so each replay starts from nothing.
        sprite.scale = Vector3.zero;
        sprite.SetAlpha(1f);
        var sequence = DOTween.Sequence();
        sequence
            .Append(sprite.DOToScale(Vector3.one, 0.2f))
            .Append(sprite.DOToAlpha(0f, 1f))
            .OnComplete(() =>
            {
                gameObject.SetActive(false);
            });

        gameObject.SetActive(true);
    }
}
