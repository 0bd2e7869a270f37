// A limited offer's screen (garnet gems pack, gems pack, super bundle, VIP pack): the first of its packs whose promotion
// runs, with the pack's name, contents and price, bought through the shop; once bought, the promotion is done.
public class LimitedOfferPopUp : PopUp
{
    public tk2dTextMesh nameText;
    public tk2dTextMesh descriptionText;
    public IAPSpriteButton buyButton;

    // The shop items this offer sells, set by the scene
    public string[] productIds;

    private PromotionManager.Promotion promotion;

    /// <summary>
    /// Returns the first product in productIds order whose promotion exists and is active, or null
    /// if none.
    /// </summary>
    public PromotionManager.Promotion ActivePromotion
    {
        get
        {
            foreach (string productId in productIds)
            {
                PromotionManager.Promotion promo = PromotionManager.Instance.GetPromotionByProductId(productId);
                if (promo != null && PromotionManager.Instance.IsPromotionActive(promo.id))
                {
                    return promo;
                }
            }
            return null;
        }
    }

    public override bool Init()
    {
        if (base.Init())
        {
            buyButton.OnClick += BuyButtonClickHandler;
            return true;
        }
        return false;
    }

    // An offer whose promotion ended since the last check opens nothing: the check hides its button
    public override void ShowPopUp(bool isSilent = false)
    {
        if (ActivePromotion == null)
        {
            GameManager.Instance.CheckLimitedOfferPromotions();
            return;
        }
        base.ShowPopUp(isSilent);
    }

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();
        // Stored so that a purchase completes the promotion that was shown.
        promotion = ActivePromotion;
        ShopItem shopItem = ShopManager.Instance.FindItem(promotion.productId);
        nameText.SetText(shopItem.Name);
        descriptionText.SetText(shopItem.Description);
        buyButton.AssignShopItem(shopItem);
    }

    private void BuyButtonClickHandler()
    {
        // Copied into the closure so the callback completes the promotion that was tapped, even if
        // the pop-up is later shown for another one.
        PromotionManager.Promotion promo = promotion;
        ShopItem shopItem = ShopManager.Instance.FindItem(promo.productId);
        ShopManager.Instance.RequestItemPurchase(shopItem, CloudSaveManager.Instance.UserId, receiptValidationData =>
        {
            HidePopUp();
            PromotionManager.Instance.CompletePromotion(promo);
            // Re-checked after completing so the offer's button reflects the ended promotion.
            GameManager.Instance.CheckLimitedOfferPromotions();
            PlayerSystem.Instance.SyncDisplayedGems();
            AnalyticsManager.SendBusinessEvent(shopItem, receiptValidationData, "LimitedOffer", shopItem.analyticsItemId);
            GameManager.Instance.SaveGame(true);
        });
    }
}
