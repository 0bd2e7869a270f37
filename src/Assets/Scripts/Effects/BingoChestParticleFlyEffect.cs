/*
 * Flies a container of particles from a start point to a target after a delay, then optionally
 * hands off to a reward reveal effect. Completion is reported only after that reveal finishes.
 * Callers set positions with SetParams and the follow-up with SetNextEffect before PlayEffect.
 * During the flight, the skip button jumps to the end and forwards the skip to the reveal.
 */
using DG.Tweening;
using UnityEngine;

public class BingoChestParticleFlyEffect : VisualEffect
{
    public Transform particleContainer;
    [SerializeField] private Transform glowEffectContainer;
    [SerializeField] private ParticleSystem[] particleSysArr;
    public tk2dUIItem skipButton;

    private Vector3 target;
    /// <summary>
    /// Overwritten by SetParams, which passes 0 when its delay argument is omitted.
    /// </summary>
    private float delay = 1f;
    private float movementDuration = 1f;
    private Sequence sequence;
    private bool isSkippingAnim = false;
    /// <summary>
    /// True from 0.5 s into the sequence until the move ends. Outside that window SkipEffect does
    /// nothing.
    /// </summary>
    private bool isAnimSkippable = false;
    private BingoChestRewardItemEffect revealEffect;

    /// <summary>
    /// Awake runs once per instance, so the skip handler is not stacked by repeated plays.
    /// </summary>
    void Awake()
    {
        if (skipButton != null)
        {
            skipButton.OnClick += SkipEffect;
            skipButton.gameObject.SetActive(true);
        }
    }

    private void SkipEffect()
    {
        if (!isAnimSkippable)
            return;
        isAnimSkippable = false;
        isSkippingAnim = true;
        // Complete(true) jumps to the end and fires the pending callbacks and OnComplete, so the
        // reveal is started right here. The following SkipSequence call then reaches that freshly
        // started reveal. Particles are cleared instead of left to fade out.
        if (sequence.IsPlaying())
        {
            sequence.Complete(true);
            StopEmittingParticleEffect(ParticleSystemStopBehavior.StopEmittingAndClear);
        }
        if(revealEffect != null)
            revealEffect.SkipSequence();
        isSkippingAnim = false;
    }

    public void SetParams(Vector3 target, Vector3 fromPos, float delay = 0f)
    {
        particleContainer.position = fromPos;
        this.target = target;
        this.delay = delay;       
    }
    public void SetNextEffect(BingoChestRewardItemEffect effect)
    {
        revealEffect = effect;
    }
    public override void PlayEffect(System.Action onCompleteHandler, System.Action onTriggerHandler)
    {
        base.PlayEffect(onCompleteHandler, onTriggerHandler);
        // The trigger fires at the start of the flight, before any movement.
        InvokeTriggerEvent();
        isAnimSkippable = false;
        if (skipButton != null)
            skipButton.gameObject.SetActive(true);
        gameObject.SetActiveWithCheck(true);

        // SetDelay shifts everything in the sequence, so the skip window and the move both start
        // after the delay.
        sequence = DOTween.Sequence().SetDelay(delay);
        sequence.InsertCallback(0.5f, () =>
         {
             isAnimSkippable = true;
         });
        sequence.Append(particleContainer.DOMove(target, movementDuration).SetEase(Ease.InOutCubic));
        sequence.AppendCallback(() =>
        {
           // On a normal arrival, emission stops but live particles finish naturally, unlike the
           // clear used on skip.
           StopEmittingParticleEffect(ParticleSystemStopBehavior.StopEmitting);
        });
        sequence.AppendCallback(() =>
        {
            isAnimSkippable = false;
        });
        // With a reveal effect set, completion is chained through the reveal's own completion
        // handler.
        sequence.OnComplete(() =>
        {
            if (revealEffect != null)
            {
                revealEffect.PlayEffect(() =>
                {
                    OnEffectComplete();
                }, null);
            }
            else
                OnEffectComplete();
        });
    }

    private void OnEffectComplete()
    {
        InvokeCompleteEvent();
        if (skipButton != null)
            skipButton.gameObject.SetActive(false);
        gameObject.SetActive(false);
    }

    private void StopEmittingParticleEffect(ParticleSystemStopBehavior behavior = ParticleSystemStopBehavior.StopEmitting)
    {
        if (particleSysArr.Length > 0)
        {
            for (int i = 0; i < particleSysArr.Length; i++)
            {
                // Passing true also stops child particle systems.
                particleSysArr[i].Stop(true, behavior);
            }
        }
    }
}
