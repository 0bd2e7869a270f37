/*
 * Shows a bought-creature icon with a spinning glow and plays a purchase sound. The glow and icon
 * scale up together over 0.3 s, hold for 1 s, scale back down over 0.3 s, then the object
 * deactivates.
 */
using System;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class BurrowCrabBuyEffect : VisualEffect
{
    public tk2dUIItem overlay;
    public Transform glowEffectContainer;
    public Transform iconContainer;

    private void Awake()
    {
        // The glow spin is started once and keeps running across plays; only the scale is animated
        // per play.
        glowEffectContainer
            .DORotate(new Vector3(0f, 0f, -30f), 1f, RotateMode.Fast)
            .SetRelative(true)
            .SetLoops(-1, LoopType.Incremental);
    }

    public override void PlayEffect(Action onCompleteHandler, Action onTriggerHandler)
    {
        base.PlayEffect(onCompleteHandler, onTriggerHandler);

        // Resetting to zero makes each play start hidden.
        glowEffectContainer.localScale = Vector3.zero;
        iconContainer.localScale = Vector3.zero;

        DOTween.Sequence()
            .Append(glowEffectContainer.DOScale(1f, 0.3f))
            .Join(iconContainer.DOScale(1f, 0.3f))
            .AppendInterval(1f)
            .Append(glowEffectContainer.DOScale(0f, 0.3f))
            .Join(iconContainer.DOScale(0f, 0.3f))
            .OnComplete(() => {
                gameObject.SetActive(false);
            })
        ;

        gameObject.SetActive(true);
        MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.ARTIFACT_BOUGHT, false);
    }
}
