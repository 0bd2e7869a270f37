/*
 * Shows a limited-time purchase offer for one bundle product, with a countdown over a 72-hour
 * window that starts at the player's stored offer date. Init binds one or two buy buttons to the
 * product. PrepareBeforeShowPopUp restarts an expired window when server time is synced, fills in
 * the gem amount, the promo skin and the collected-skin thumbnails, and seeds timeRemaining from
 * PlayerSystem. Update then counts down locally each frame. A purchase hides the popup and pauses
 * the slot's auto spawn, then unlocks the spawn and resumes auto spawn once the buy effect
 * completes.
 */
using UnityEngine;
using Parse;

public class EvmevanCrabOfferPopUp : PopUp
{
    public tk2dTextMesh timeText;
    public tk2dTextMesh timeLabel;
    public IAPSpriteButton buyButton;
    public tk2dTextMesh pearlsAmountText;
    public tk2dTextMesh promoPearlCostText;
    public tk2dBaseSprite promoSkinSprite;
    public GameObject noSkinCollectedObject;
    public GameObject hasSkinCollectedObject;

    public IAPSpriteButton alternateBuyButton;
    public GameObject skinSpritePrefab;
    public Transform skinSpriteContainer;

    /// <summary>
    /// These are seconds left in the offer. PrepareBeforeShowPopUp reloads the value on each
    /// showing, and Update lowers it by the frame time.
    /// </summary>
    private float timeRemaining;
    /// <summary>
    /// This becomes false once the countdown ends or sync is lost, and PrepareBeforeShowPopUp sets
    /// it back to true.
    /// </summary>
    private bool isUpdating = true;

    public override bool Init()
    {
        if (base.Init())
        {
            ShopItem shopItem = MonoSingleton<ShopManager>.Instance.FindItem("com.evmevan.crabwar.bundle.evmevancrab");
            buyButton.AssignShopItem(shopItem);
            buyButton.OnClick += BuyButtonClickHandler;

            // The second buy button is optional, but when present it sells the same product
            // through the same handler.
            if (alternateBuyButton != null)
            {
                alternateBuyButton.AssignShopItem(shopItem);
                alternateBuyButton.OnClick += BuyButtonClickHandler;
            }

            return true;
        }

        return false;
    }

    private void BuyButtonClickHandler()
    {
        // The cast to BundleShopItem is needed to read bundledItemQuantity inside the purchase
        // callback.
        BundleShopItem shopItem = MonoSingleton<ShopManager>.Instance.FindItem("com.evmevan.crabwar.bundle.evmevancrab") as BundleShopItem;
        SpecialCreatureSlot slot = SpecialCreatureSystem.Instance.GetCreatureSlotByCreatureType(SpecialCreatureSystem.CreatureType.EvmevanCrab);

        MonoSingleton<ShopManager>.Instance.RequestItemPurchase(shopItem, MonoSingleton<CloudSaveManager>.Instance.UserId, (receiptValidationData) =>
        {
            // hide popup.
            HidePopUp(false);
            MonoSingleton<UIManager>.Instance.HideEvmevanCrabOfferButton(true);

            // Unlock Halloween2017 Skin if it is active.
            if (MonoSingleton<PromotionManager>.Instance.GetIsEvmevanPackPromoActive())
            {
                SpecialCreatureSystem.Instance.UnlockSpecialSkins("HLWN2017");
            }

            // Deactivate the auto spawn spawning.
            MonoSingleton<CreatureSpawnManager>.Instance.SetAutoSpawnActive(slot, false);
            
            // Buy effect.
            Vector3 effectPosition = MonoSingleton<EffectsManager>.Instance.GetSceneEffect(EffectsManager.Effects.BuyEvmevanCrab).transform.position;
            // The effect keeps the x and y of its scene placement, but its depth is forced to -90.
            effectPosition.z = -90f;

            MonoSingleton<EffectsManager>.Instance.PlayEffect(EffectsManager.Effects.BuyEvmevanCrab, effectPosition,
                complete: () =>
                {
                    // unlock spawn.
                    MonoSingleton<CreatureSpawnManager>.Instance.UnlockSpecialCreatureSpawn(slot);

                    // Reactivate the auto spawn spawning.
                    MonoSingleton<CreatureSpawnManager>.Instance.SetAutoSpawnActive(slot, true);
                },
                onEffectHit: () =>
                {
                    // Index 1 of bundledItemQuantity is the same amount shown in pearlsAmountText,
                    // so the explosion matches the advertised gems.
                    MonoSingleton<UIManager>.Instance.ShowGemExplosionEffect(shopItem.bundledItemQuantity[1], 6, new Vector3(0f, 270f, -40f));

                }
            );

            // track event.
            AnalyticsManager.SendBusinessEvent(shopItem, receiptValidationData, "LimitedOffer", "EvmevanPack");
        });

    }

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();

        SpecialCreatureSlot creatureSlot = SpecialCreatureSystem.Instance.GetCreatureSlotByCreatureType(SpecialCreatureSystem.CreatureType.EvmevanCrab);
        BundleShopItem shopItem = MonoSingleton<ShopManager>.Instance.FindItem("com.evmevan.crabwar.bundle.evmevancrab") as BundleShopItem;

        // This line and the purchase effect both read index 1 of bundledItemQuantity.
        pearlsAmountText.SetText(string.Format(Evmevan.Language.Get("ui_textformat_gem", "Game"), shopItem.bundledItemQuantity[1]));

        if (MonoSingleton<TimeManager>.Instance.IsServerTimeSync)
        {
            // If the 72 hour offer has already expired, restart it from now.
            if (PlayerSystem.Instance.LastEvmevanCrabOfferDate.AddHours(72d).CompareTo(MonoSingleton<TimeManager>.Instance.ServerUtcTime) < 0)
            {
                PlayerSystem.Instance.SetEvmevanCrabOfferDate(MonoSingleton<TimeManager>.Instance.ServerUtcTime);
                MonoSingleton<UIManager>.Instance.evmevanCrabOfferButton.CheckRemainingTime();
            }
        }

        if (MonoSingleton<PromotionManager>.Instance.GetIsEvmevanPackPromoActive())
        {
            PromotionManager.Promotion promo = MonoSingleton<PromotionManager>.Instance.GetPromotionByProductId("com.evmevan.crabwar.bundle.evmevancrab");
            // This is the same end time used for the offer window above, so the promotion is only
            // ever extended to the offer's end, never shortened.
            System.DateTime promotionEndDate = PlayerSystem.Instance.LastEvmevanCrabOfferDate.AddHours(72d);

            // Make sure the promotion does not get deactivated before the offer ends. (Usually if promotion is removed)
            if (promo.endDate.CompareTo(promotionEndDate) < 0)
            {
                MonoSingleton<PromotionManager>.Instance.SetPromotionExpireDate(promo, promotionEndDate);
            }

            // prepare skin.
            promoSkinSprite.SetSprite(creatureSlot.GetSkinData("HLWN2017").upgradeThumbnail);
            promoPearlCostText.SetText(creatureSlot.GetSkinData("HLWN2017").cost.ToString());
        }

        // The whole collected-skins section is skipped when noSkinCollectedObject is unassigned.
        // When it is assigned, the branch below also uses hasSkinCollectedObject,
        // skinSpriteContainer and skinSpritePrefab.
        if (noSkinCollectedObject != null)
        {
            // show already collected.
            if (creatureSlot.UnlockedSkins.Count > 0)
            {

                // hide
                noSkinCollectedObject.SetActiveWithCheck(false);
                hasSkinCollectedObject.SetActiveWithCheck(true);

                // Old thumbnails are removed first, so reopening the popup does not stack
                // duplicates.
                skinSpriteContainer.ClearChildren();
                for (int i = 0; i < creatureSlot.UnlockedSkins.Count; i++)
                {
                    GameObject spriteObject = Instantiate(skinSpritePrefab);
                    spriteObject.GetComponent<tk2dBaseSprite>().SetSprite(creatureSlot.GetSkinData(creatureSlot.UnlockedSkins[i]).upgradeThumbnail);
                    spriteObject.transform.SetParent(skinSpriteContainer);
                    // Thumbnails are laid out in a row 100 units apart, so three skins sit at x =
                    // 0, 100 and 200.
                    spriteObject.transform.localPosition = new Vector3(i * 100f, 0f, 0f);
                }
            }
            else
            {
                // display.
                noSkinCollectedObject.SetActiveWithCheck(true);
                hasSkinCollectedObject.SetActiveWithCheck(false);
            }
        }

        if (MonoSingleton<TimeManager>.Instance.IsServerTimeSync)
        {
            timeRemaining = PlayerSystem.Instance.EvmevanCrabOfferRemainingTime;
        }
        else
        {
            // Without sync the countdown starts at zero, so the text shows dashes and Update stops
            // on its first frame.
            timeRemaining = 0f;
        }

        UpdateRemainingTimeLabel();
        UpdateRemainingTimeText();

        isUpdating = true;
    }

    /// <summary>
    /// The text is redrawn before the decrement, so the first frame shows the full seeded value.
    /// Example: starting at 0.02 with 0.016-second frames, the value goes to 0.004 and then -0.012.
    /// The frame after that shows 0:00:00, switches the label once and stops.
    /// </summary>
    private void Update()
    {
        if (isUpdating)
        {
            UpdateRemainingTimeText();

            if (!MonoSingleton<TimeManager>.Instance.IsServerTimeSync || timeRemaining <= 0f)
            {

                UpdateRemainingTimeLabel();
                isUpdating = false;
            }

            timeRemaining -= Time.deltaTime;
        }
    }

    /// <summary>
    /// There are three states: dashes without server sync, a formatted countdown while time
    /// remains, and zeros once expired.
    /// </summary>
    private void UpdateRemainingTimeText()
    {
        if (!MonoSingleton<TimeManager>.Instance.IsServerTimeSync)
        {
            timeText.SetText("--:--:--");
        }
        else if (timeRemaining > 0f)
        {
            timeText.SetText(DateTimeEx.SecondsToHourMinutesString(timeRemaining));
        }
        else
        {
            timeText.SetText("0:00:00");
        }
    }

    /// <summary>
    /// Both an unsynced clock and remaining time use the expiry wording; only a synced, expired
    /// offer shows the last-chance label.
    /// </summary>
    private void UpdateRemainingTimeLabel()
    {
        if (!MonoSingleton<TimeManager>.Instance.IsServerTimeSync)
        {
            timeLabel.SetLanguageText("ui_popup_evmevancraboffer_text_offerexpirein", "Game");
        }
        else if (timeRemaining > 0f)
        {
            timeLabel.SetLanguageText("ui_popup_evmevancraboffer_text_offerexpirein", "Game");
        }
        else
        {
            timeLabel.SetLanguageText("ui_popup_evmevancraboffer_text_offerlastchance", "Game");
        }
    }
}
