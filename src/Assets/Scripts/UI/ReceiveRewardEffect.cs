/*
 * Plays a grow-in of an icon and an "xN" amount, after which a tap on the overlay plays the
 * shrink-out. The trigger event fires when the grow-in ends, and again together with the complete
 * event after the shrink-out. The Back button stays disabled from the start of the show until the
 * shrink-out ends.
 */
using System;
using UnityEngine;
using DG.Tweening;

// Shows a received reward ("xN") over the screen; Back is blocked meanwhile and a tap on the overlay closes it.
public class ReceiveRewardEffect : VisualEffect
{
    public RewardData rewardData;

    public tk2dUIItem overlay;
    public Transform iconContainer;
    public tk2dTextMesh amountText;

    private bool isInit;
    private bool isPlaying;

    private void Init()
    {
        // The flag keeps the overlay from being subscribed more than once, however often the
        // effect plays.
        if (!isInit)
        {
            isInit = true;
            overlay.OnClick += StopEffect;
        }
    }

    public override void PlayEffect(Action onCompleteCallback = null, Action onTriggerCallback = null)
    {
        Init();
        base.PlayEffect(onCompleteCallback, onTriggerCallback);
        isPlaying = true;
        // Stops any show or hide sequence still running under this id before the new one starts.
        DOTween.Kill(this);
        GoldRewardData goldReward = rewardData as GoldRewardData;
        // Gold rewards show their gold amount in game format; other rewards show their plain
        // amount.
        amountText.SetText(string.Format("x{0}", goldReward != null ? goldReward.goldAmount.ToGameDisplayString() : rewardData.amount.ToString()));
        amountText.SetAlpha(0f);
        iconContainer.localScale = Vector3.zero;
        // The overlay stays off until the grow-in ends, so a tap cannot start hiding the effect
        // halfway through.
        overlay.enabled = false;
        UIManager.Instance.IsBackButtonEnabled = false;
        gameObject.SetActive(true);
        DOTween.Sequence()
            .Append(iconContainer.DOScale(1f, 0.3f))
            .Join(amountText.DOToAlpha(1f, 0.3f))
            .AppendCallback(() =>
            {
                overlay.enabled = true;
                InvokeTriggerEvent();
            })
            .SetId(this);
    }

    public override void StopEffect()
    {
        // isPlaying makes a second tap, or a stop while nothing is showing, do nothing.
        if (!isPlaying)
        {
            return;
        }
        isPlaying = false;
        base.StopEffect();
        overlay.enabled = false;
        DOTween.Sequence()
            .Append(iconContainer.DOScale(0f, 0.3f))
            .Join(amountText.DOToAlpha(0f, 0.3f))
            .OnComplete(() =>
            {
                gameObject.SetActive(false);
                UIManager.Instance.IsBackButtonEnabled = true;
                InvokeTriggerEvent();
                InvokeCompleteEvent();
            })
            .SetId(this);
    }
}
