/*
 * Side button for the VIP offer. Its particle container spins for as long as the button exists,
 * and RefreshSprite swaps the sprite between the promo and normal names depending on whether the
 * VIP pack promotion is active.
 */
using DG.Tweening;
using UnityEngine;

public class VipSubscriptionOfferButton : SpriteButton
{
    public Transform particleSystemContainer;

    public tk2dBaseSprite buttonSprite;

    public string normalSpriteName = "ui_side_button_vip";

    public string promoSpriteName = "ui_side_button_vip_promo";

    protected override void Start()
    {
        base.Start();
        // A relative -270 degree turn per second with linear ease and infinite incremental loops
        // gives an endless steady spin; FastBeyond360 lets the angle pass a full turn.
        particleSystemContainer.DOLocalRotate(new Vector3(0, 0, -270), 1, RotateMode.FastBeyond360).SetRelative().SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
    }

    private void OnDestroy()
    {
        // Kills the endless tween so it does not keep driving a destroyed transform.
        particleSystemContainer.DOKill();
    }

    public void RefreshSprite()
    {
        buttonSprite.SetSprite(MonoSingleton<PromotionManager>.Instance.GetIsVIPPackPromoActive() ? promoSpriteName : normalSpriteName);
    }
}
