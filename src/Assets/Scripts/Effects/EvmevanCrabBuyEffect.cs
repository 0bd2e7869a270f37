/*
 * Shows the EvmevanCrab thumbnail with a spinning glow. The trigger event fires after the 0.3 s
 * pop-in and a 1 s hold. The icon then shrinks over 0.3 s and waits 1 s more, after which the
 * object deactivates and completion is reported, about 2.6 s in all.
 */
using System;
using UnityEngine;
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

public class EvmevanCrabBuyEffect : VisualEffect
{
    public Transform glowEffectContainer;
    public Transform iconContainer;
    public tk2dBaseSprite iconSprite;

    private void Awake()
    {
        glowEffectContainer
            .DORotate(new Vector3(0f, 0f, -30f), 1f, RotateMode.Fast)
            .SetRelative(true)
            .SetLoops(-1, LoopType.Incremental);
    }

    public override void PlayEffect(Action onCompleteHandler, Action onTriggerHandler)
    {
        base.PlayEffect(onCompleteHandler, onTriggerHandler);

        // The slot is looked up on each play, so the thumbnail reflects the slot data at play
        // time.
        var creatureSlot = SpecialCreatureSystem.Instance.GetCreatureSlotByCreatureType(SpecialCreatureSystem.CreatureType.EvmevanCrab);

        glowEffectContainer.localScale = Vector3.zero;
        iconContainer.localScale = Vector3.zero;
        iconSprite.SetSprite(creatureSlot.CreatureThumbnailSprite);
        DOTween
            .Sequence()
            .Append(glowEffectContainer.DOScale(1f, 0.3f))
            .Join(iconContainer.DOScale(1f, 0.3f))
            .AppendInterval(1f)
            .AppendCallback(() => {
                InvokeTriggerEvent();
            })
            .Append(glowEffectContainer.DOScale(0f, 0.3f))
            .Join(iconContainer.DOScale(0f, 0.3f))
            .AppendInterval(1f)
            .OnComplete(() => {
                // The object is deactivated before completion handlers run.
                gameObject.SetActive(false);
                InvokeCompleteEvent();
            })
        ;
        gameObject.SetActive(true);
    }
}
