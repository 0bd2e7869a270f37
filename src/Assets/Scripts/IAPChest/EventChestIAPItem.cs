/*
 * Shop entry for one tier of an event chest. The shop item and its promotion are looked up by a
 * fixed product ID. Init finds that shop item and shows the skill point bonus. A purchase through
 * ShopManager grants the bonus, completes the promotion, fires the chest-purchased hook and saves.
 * UpdateDisplayInfo picks the purchased, buyable or greyed-out look from the promotion's status,
 * its completed count and this tier's promoIndex.
 */
using UnityEngine;
using DG.Tweening;

public class EventChestIAPItem : ChestIAPItem {

    public ToggleSprite backgroundToggleSprite;
    public ToggleSprite thumbnailToggleSprite;
    public tk2dTextMesh buttonText;
    public GameObject skillPointObject;
    public IconText skillPointText;
    public ToggleSprite skillPointToggleSprite;
    public ToggleSprite arrowToggleSprite;
    public GameObject purchasedObject;
    public GameObject buyButtonObject;

    /// <summary>
    /// Zero-based tier number; it is shown as pack promoIndex + 1 and compared with the promotion's
    /// completed count.
    /// </summary>
    public int promoIndex;
    public int skillPointBonus;

    public override void Init()
    {
        base.Init();

        // If the lookup fails, currentShopItem stays null and UpdateDisplayInfo does nothing.
        currentShopItem = ShopManager.Instance.FindItem("com.evmevan.crabwar.eventchest");
        buyButton.AssignShopItem(currentShopItem);
        skillPointText.SetText(string.Format("x {0}", skillPointBonus), true, false);
    }

    protected override void BuyButtonClickHandler()
    {
        // Every grant runs inside the success callback, so a purchase that fails or is cancelled
        // changes nothing.
        ShopManager.Instance.RequestItemPurchase(currentShopItem, CloudSaveManager.Instance.UserId, receiptValidationData =>
        {
            SkillManager.Instance.AddSkillPoints(skillPointBonus);
            StatisticsManager.Instance.UpdateStatistic(StatisticsManager.AllTimeStatisticsType.AccumulatedSkillPointsCollected, skillPointBonus);

            // The reward effect waits 2 seconds after the purchase succeeds and is skipped when
            // there is no bonus.
            if (skillPointBonus > 0)
            {
                DOVirtual.DelayedCall(2, () =>
                {
                    UIManager.Instance.ShowReceiveTournamentRewardEffect(0, 0, null, skillPointBonus);
                });
            }

            // Completing the promotion moves its status or count forward, which UpdateDisplayInfo
            // reads to advance the tiers.
            PromotionManager.Promotion promo = PromotionManager.Instance.GetPromotionByProductId("com.evmevan.crabwar.eventchest");
            if(promo != null)
            {
                PromotionManager.Instance.CompletePromotion(promo);
            }

            TriggerChestPurchased();
            AudioManager.Instance.PlaySoundEffect(Audio.BUY_GEM, false);

            // A business analytics event is sent only for real-money items.
            if (currentShopItem.isIAP)
            {
                AnalyticsManager.SendBusinessEvent(currentShopItem, receiptValidationData, "GemChestComboPromoPopUp", currentShopItem.analyticsItemType);
            }

            GameManager.Instance.SaveGame(true);
        });
    }

    public override void UpdateDisplayInfo()
    {
        if (currentShopItem != null)
        {
            // The chest name format always receives the constant 2.
            nameText.SetLanguageFormatText("ui_textformat_chest", "Game", 2);
            buttonText.SetLanguageFormatText ("ui_textformat_pack", "Game", promoIndex + 1);

            var promo = PromotionManager.Instance.GetPromotionByProductId("com.evmevan.crabwar.eventchest");
            // A completed promotion shows every tier as purchased, with the sprites enabled and
            // the buy button hidden.
            if (promo != null && promo.status == PromotionManager.Promotion.Status.Completed)
            {
                backgroundToggleSprite.IsEnabled = true;
                thumbnailToggleSprite.IsEnabled = true;
                buyButton.IsEnabled = true;
                skillPointToggleSprite.IsEnabled = true;
                if (arrowToggleSprite != null)
                    arrowToggleSprite.IsEnabled = true;
                purchasedObject.SetActiveWithCheck(true);
                buyButtonObject.SetActiveWithCheck(false);
            }
            else if(promo != null && promo.status == PromotionManager.Promotion.Status.Active && promo.completedCount >= promoIndex)
            {
                // With an active promotion, only tiers up to the completed count are lit. At
                // promoIndex 1, a count of 1 makes the tier buyable, a count of 2 marks it
                // purchased, and a count of 0 sends it to the greyed-out branch.
                backgroundToggleSprite.IsEnabled = true;
                thumbnailToggleSprite.IsEnabled = true;
                buyButton.IsEnabled = true;
                skillPointToggleSprite.IsEnabled = true;
                if (arrowToggleSprite != null)
                    arrowToggleSprite.IsEnabled = true;
                if (promo.completedCount > promoIndex)
                {
                    purchasedObject.SetActiveWithCheck(true);
                    buyButtonObject.SetActiveWithCheck(false);
                }
                else
                {
                    purchasedObject.SetActiveWithCheck(false);
                    buyButtonObject.SetActiveWithCheck(true);
                }
            }else{
                // No promotion, or an active one that hasn't reached this tier, greys the entry
                // out but keeps the disabled buy button visible.
                backgroundToggleSprite.IsEnabled = false;
                thumbnailToggleSprite.IsEnabled = false;
                buyButton.IsEnabled = false;
                skillPointToggleSprite.IsEnabled = false;
                if (arrowToggleSprite != null)
                    arrowToggleSprite.IsEnabled = false;
                purchasedObject.SetActiveWithCheck(false);
                buyButtonObject.SetActiveWithCheck(true);
            }
        }
    }
}
