/*
 * Limited-time offer pop-up for a bundle looked up by product id, showing its first two bundled
 * quantities and a countdown. On showing, it reads the promotion's remaining time when server time
 * is synced. Update then counts that time down by frame time. When time runs out or sync is lost,
 * Update switches the label and stops. A completed purchase hides the pop-up and the offer button,
 * completes the promotion, shows the reward effect with newly acquired crystals, sends analytics
 * and saves.
 */
using System.Collections.Generic;
using UnityEngine;
using Evmevan;

public class PearlValuePackOfferPopUp : PopUp
{
    [SerializeField] public tk2dTextMesh timeText;
    [SerializeField] public tk2dTextMesh timeLabel;
    [SerializeField] public IAPSpriteButton buyButton;

    [SerializeField] public tk2dTextMesh pearlsAmountText;
    [SerializeField] public tk2dTextMesh gemsAmountText;

    /// <summary>
    /// Seconds left, decremented each frame while isUpdating; set to 0 when server time is not
    /// synced.
    /// </summary>
    private float timeRemaining;

    /// <summary>
    /// Cleared when the countdown ends so Update stops touching the texts; set again on every
    /// showing.
    /// </summary>
    private bool isUpdating = true;

    public override bool Init()
    {
        if (base.Init())
        {

            ShopItem shopItem = ShopManager.Instance.FindItem("com.evmevan.crabwar.bundle.pearlvaluepack");

            buyButton.AssignShopItem(shopItem);
            buyButton.OnClick += BuyButtonClickHandler;

            return true;
        }
        return false;
    }

    private void BuyButtonClickHandler()
    {
        // Cast to BundleShopItem so bundledItemQuantity can be read; Init and the showing look up
        // the same id.
        BundleShopItem item = ShopManager.Instance.FindItem("com.evmevan.crabwar.bundle.pearlvaluepack") as BundleShopItem;
        ShopManager.Instance.RequestItemPurchase(item, CloudSaveManager.Instance.UserId, (receiptValidationData) =>
        {
            HidePopUp();
            UIManager.Instance.HidePearlValuePackOfferButton(true);
            PromotionManager.Instance.CompletePromotion("PEARLOFFERPACK");

            List<CrystalData> newCrystals = CrystalManager.Instance.GetNewAcquiredCrystals();
            // New crystals are read and then reset, so the effect shows only those gained from
            // this purchase.
            CrystalManager.Instance.ResetNewAcquiredCrystals();

            // Uses bundled quantity 0, the same value shown in pearlsAmountText.
            UIManager.Instance.ShowReceiveTournamentRewardEffect(item.bundledItemQuantity[0], 25, newCrystals);

            AnalyticsManager.SendBusinessEvent(item, receiptValidationData, "LimitedOffer", "PearlValuePack");

            GameManager.Instance.SaveGame(true);
        });
    }

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();

        BundleShopItem item = ShopManager.Instance.FindItem("com.evmevan.crabwar.bundle.pearlvaluepack") as BundleShopItem;

        // Index 0 fills the pearl text with the gem format and index 1 the gems text with the
        // crystal format, so the bundle needs at least two quantities.
        pearlsAmountText.SetText(string.Format(Language.Get("ui_textformat_gem", "Game"), item.bundledItemQuantity[0]));
        gemsAmountText.SetText(string.Format(Language.Get("ui_textformat_crystal", "Game"), item.bundledItemQuantity[1]));

        if (TimeManager.Instance.IsServerTimeSync)
        {
            if (PromotionManager.Instance.IsPromotionActive("PEARLOFFERPACK"))
            {
                // While the promotion is active, the expiry is set and the offer button rechecks
                // its countdown before the remaining time is read.
                PromotionManager.Instance.SetPearlOfferPackPromotionExpireDate();
                UIManager.Instance.pearlValuePackOfferButton.CheckRemainingTime();
            }
            timeRemaining = PromotionManager.Instance.GetPromotionRemainingTime("PEARLOFFERPACK");
        }else
        {
            timeRemaining = 0;
        }

        UpdateRemainingTimeLabel();

        UpdateRemainingTimeText();


        isUpdating = true;
    }

    void Update()
    {
        if (isUpdating)
        {
            UpdateRemainingTimeText();
            // The text updates before the check, so the final 0:00:00 or --:--:-- is drawn before
            // updating stops.
            if (!TimeManager.Instance.IsServerTimeSync || timeRemaining <= 0)
            {
                UpdateRemainingTimeLabel();
                isUpdating = false;
            }

            // Decremented after the check, so the end is noticed on the frame after the time
            // crosses zero.
            timeRemaining -= Time.deltaTime;
        }
    }

    void UpdateRemainingTimeText()
    {
        if (!TimeManager.Instance.IsServerTimeSync)
        {
        // Placeholder shown while server time is not synced.
        timeText.SetText("--:--:--");
        }
        else if (timeRemaining > 0)
        {
            timeText.SetText(DateTimeEx.SecondsToHourMinutesString(timeRemaining));
        }
        else
        {
            timeText.SetText("0:00:00");
        }
    }

    void UpdateRemainingTimeLabel()
    {
        // Unsynced time shows the same expiry label as a running countdown; only an elapsed
        // countdown shows the last-chance text.
        if (!TimeManager.Instance.IsServerTimeSync)
        {
            timeLabel.SetLanguageText("ui_popup_evmevancraboffer_text_offerexpirein", "Game");
        }
        else if (timeRemaining > 0)
        {
            timeLabel.SetLanguageText("ui_popup_evmevancraboffer_text_offerexpirein", "Game");
        }
        else
        {
            timeLabel.SetLanguageText("ui_popup_evmevancraboffer_text_offerlastchance", "Game");
        }
    }
}
