/*
 * Pops in a reward icon with a spinning glow and a multiplier label, then waits for a tap on the
 * overlay. The tap shrinks everything away and reports completion. The overlay becomes tappable
 * only after the pop-in and a 0.5 s hold. The UI back button stays disabled from PlayEffect until
 * the close finishes. SkipSequence jumps the pop-in to its end and re-enables the overlay 0.5 s
 * later.
 */
using DG.Tweening;
using System;
using UnityEngine;


public class BingoChestRewardItemEffect : VisualEffect
{
    public tk2dUIItem overlay;
    public Transform glowEffectContainer;
    public Transform iconContainer;
    public tk2dSprite iconSprite;
    public tk2dTextMesh multiplyNo;

    private Sequence sequence;
    /// <summary>
    /// SkipSequence sets this while completing the pop-in, so the completion callback does not
    /// enable the overlay early.
    /// </summary>
    private bool isSkippingAnim = false;
    /// <summary>
    /// True from PlayEffect until the pop-in sequence reaches its end.
    /// </summary>
    private bool isAnimSkippable = false;
    private float delay = 0f;

    void Awake()
    {
        overlay.OnClick += OverlayClickHandler;

        // Spins the glow by -30 degrees each second, relative and incremental, with no loop end.
        // OnDestroy kills it.
        glowEffectContainer
            .DORotate(new Vector3(0f, 0f, -30f), 1f, RotateMode.Fast)
            .SetRelative(true)
            .SetLoops(-1, LoopType.Incremental);
    }

    private void OverlayClickHandler()
    {
        StopEffect();
    }

    public void SkipSequence()
    {
        if (!isAnimSkippable)
            return;
        isAnimSkippable = false;
        isSkippingAnim = true;

        // Complete(true) runs the overlay callback, which sees isSkippingAnim and leaves the
        // overlay disabled.
        if (sequence.IsPlaying())
        {
            sequence.Complete(true);
            overlay.enabled = false;
        }

        // A separate 0.5 s sequence re-enables the overlay, so a tap from the skip cannot also
        // close the reward at once.
        DOTween.Sequence().InsertCallback(0.5f, () =>
        {
            overlay.enabled = true;
        });

        isSkippingAnim = false;
    }

    public void SetPos(Vector3 pos)
    {
        transform.position = pos;
    }

    public void SetParams(Vector3 pos, tk2dSpriteData icon, string amountText)
    {
        transform.position = pos;
        iconSprite.SetSprite(icon);
        multiplyNo.SetText(amountText);
    }

    public void SetDelay(float delay)
    {
        this.delay = delay;
    }

    /// <summary>
    /// For example, 5 gives "x5".
    /// </summary>
    public string GetMultiplyFormat(int amount)
    {
        return string.Format("x{0}", amount);
    }

    public override void PlayEffect(Action onCompleteHandler, Action onTriggerHandler)
    {
        base.PlayEffect(onCompleteHandler, onTriggerHandler);

        glowEffectContainer.localScale = Vector3.zero;
        iconContainer.localScale = Vector3.zero;
        multiplyNo.SetAlpha(0f);
        overlay.enabled = false;
        MonoSingleton<UIManager>.Instance.IsBackButtonEnabled = false;
        sequence = DOTween.Sequence();
        isAnimSkippable = true;
        // The delay is prepended, so the effect already counts as skippable while it waits.
        if (delay > 0f)
        {
            sequence.PrependInterval(delay);
        }
        
        // The three tweens are joined and run together, and the group lasts 0.4 s, its longest
        // part. With the 0.5 s hold, the overlay turns on at 0.9 s when there is no delay.
        sequence.Append(glowEffectContainer.DOScale(0.4f, 0.3f))
            .Join(iconContainer.DOScale(1f, 0.3f))
            .Join(multiplyNo.DOToAlpha(1f, 0.4f))
            .AppendInterval(0.5f)      
            .AppendCallback(() =>
                {
                    if (!isSkippingAnim)
                        overlay.enabled = true;
                });
        sequence.AppendCallback(() =>
        {
            isAnimSkippable = false;
        });

        gameObject.SetActive(true);

        MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.ARTIFACT_BOUGHT, false);
    }

    /// <summary>
    /// Runs on an overlay tap. The overlay is disabled first so a second tap cannot start another
    /// close.
    /// </summary>
    public override void StopEffect()
    {
        base.StopEffect();
        overlay.enabled = false;

        // This local sequence shadows the field, so SkipSequence never touches the close
        // animation.
        var sequence = DOTween.Sequence();
        sequence
            .Append(glowEffectContainer.DOScale(0f, 0.3f))
            .Join(iconContainer.DOScale(0f, 0.3f))
            .Join(multiplyNo.DOToAlpha(0f, 0.3f))
            .OnComplete(() =>
                {
                    OnEffectComplete();
                });
    }

    private void OnEffectComplete()
    {
        gameObject.SetActive(false);
        // The back button is restored before the completion handlers run.
        MonoSingleton<UIManager>.Instance.IsBackButtonEnabled = true;
        InvokeCompleteEvent();
    }

    private void OnDestroy()
    {
        // Kills the endless glow rotation started in Awake.
        glowEffectContainer.DOKill();
    }
}
