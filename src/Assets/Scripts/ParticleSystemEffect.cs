using System;
using UnityEngine;
using DG.Tweening;

// Plays the particle systems under it once: the trigger handler fires at the start, the complete handler when
// the effect's duration has passed.
public class ParticleSystemEffect : VisualEffect
{
    [SerializeField] private float duration = 1f;

    public override void PlayEffect(Action onCompleteHandler = null, Action onTriggerHandler = null)
    {
        base.PlayEffect(onCompleteHandler, onTriggerHandler);
        // Cancels an earlier play's hide timer so a replay runs the full duration. That earlier
        // play's complete event then never fires.
        DOTween.Kill(this);
        gameObject.SetActive(true);
        // Passing true includes inactive children, so their particle systems start too.
        foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>(true))
        {
            particles.Play();
        }
        InvokeTriggerEvent();
        DOVirtual.DelayedCall(duration, () =>
        {
            gameObject.SetActive(false);
            InvokeCompleteEvent();
        }).SetId(this);
    }

    public override void StopEffect()
    {
        base.StopEffect();
        foreach (ParticleSystem particles in GetComponentsInChildren<ParticleSystem>(true))
        {
            particles.Stop();
        }
        gameObject.SetActive(false);
    }
}
