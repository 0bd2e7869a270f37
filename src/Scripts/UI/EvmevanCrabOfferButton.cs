/*
 * Spins a particle container on an offer button and switches between promo and normal sprites.
 * Once enabled, the button counts down the offer's remaining time and asks the UI manager to hide
 * it when the time runs out.
 */
using UnityEngine;
using DG.Tweening;
using System;

public class EvmevanCrabOfferButton : SpriteButton
{

    public Transform particleSystemContainer;
    public tk2dBaseSprite buttonSprite;
    public tk2dSpriteData normalSpriteData;
    public tk2dSpriteData promoSpriteData;

    private float timeRemaining;
    private bool isCountingDown;

    protected override void Start()
    {
        base.Start();

        // Turns -270 degrees per second relative to the current angle, looping forever; OnDestroy
        // kills this tween.
        particleSystemContainer.DOLocalRotate(new Vector3(0, 0, -270), 1, RotateMode.FastBeyond360).SetRelative().SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental).SetRecyclable(true);
    }

    public override bool IsEnabled
    {

        get
        {
            return base.IsEnabled;
        }
        set
        {
            base.IsEnabled = value;

            // Each enable re-reads the remaining time and the sprite choice.
            if (value == true)
            {
                CheckRemainingTime();
            }
        }
    }

    void Update()
    {
        if (IsEnabled && isCountingDown)
        {
            // Checked before the decrement, so the hide request comes on the frame after the time
            // drops below zero.
            if(timeRemaining < 0)
            {
                MonoSingleton<UIManager>.Instance.HideEvmevanCrabOfferButton(true);
            }
            timeRemaining -= Time.deltaTime;
        }
    }

    void OnDestroy()
    {
        particleSystemContainer.DOKill();
    }

    public void CheckRemainingTime()
    {
        // True while less than 72 hours have passed since the last offer date by server time;
        // otherwise the countdown stops.
        if (PlayerSystem.Instance.LastEvmevanCrabOfferDate.AddHours(72).CompareTo(MonoSingleton<TimeManager>.Instance.ServerUtcTime) >= 0)
        {
            timeRemaining = PlayerSystem.Instance.EvmevanCrabOfferRemainingTime;
            isCountingDown = true;
        }
        else
        {
            isCountingDown = false;
        }

        if (MonoSingleton<PromotionManager>.Instance.GetIsEvmevanPackPromoActive())
        {
            buttonSprite.SetSprite(promoSpriteData);
        }
        else
        {
            buttonSprite.SetSprite(normalSpriteData); 
        }
    }
}
