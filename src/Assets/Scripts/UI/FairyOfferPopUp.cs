/*
 * Shows a fairy offer's bonus title and description from FairyManager along with its pearl price.
 * Buying spends the gems and activates the bonus; when the gems fall short, the not-enough-gems
 * popup opens instead. SetFairyOffer must be called before the popup shows.
 */
using Evmevan;

// A butterfly bonus offered for pearls.
public class FairyOfferPopUp : PopUp
{
    public tk2dTextMesh titleText;
    public tk2dTextMesh descriptionText;
    public tk2dTextMesh priceText;
    public SpriteButton buyButton;

    Fairy.Offer offer;

    public override bool Init()
    {
        if (base.Init())
        {
            buyButton.OnClick += BuyButtonClickHandler;
            return true;
        }
        return false;
    }

    public void SetFairyOffer(Fairy.Offer offer)
    {
        this.offer = offer;
    }

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();
        titleText.SetText(MonoSingleton<FairyManager>.Instance.GetFairyBonusAdTitle(offer.bonus));
        descriptionText.SetText(MonoSingleton<FairyManager>.Instance.GetFairyBonusAdDescription(offer.bonus));
        priceText.SetText(string.Format(Language.Get("ui_textformat_gem", Language.SHEET_GAME), offer.gemCost));
    }

    void BuyButtonClickHandler()
    {
        // Both the real and the displayed gem counts must cover the cost, and both are then
        // reduced by it, so the two stay in step.
        if (PlayerSystem.Instance.DisplayedGems >= offer.gemCost && PlayerSystem.Instance.Gems >= offer.gemCost)
        {
            PlayerSystem.Instance.AddGems(-offer.gemCost);
            PlayerSystem.Instance.AddDisplayedGems(-offer.gemCost);
            AnalyticsManager.SendResourceEvent(AnalyticsManager.ResourceFlowType.Sink, "Pearl", offer.gemCost, "Fairy", "FairyOffer");
            HidePopUp();
            // The bonus starts only after the payment has gone through.
            MonoSingleton<FairyManager>.Instance.ActivateBonus(offer.bonus);
        }
        else
        {
            // The shortfall popup receives the full cost of the offer.
            MonoSingleton<UIManager>.Instance.ShowNotEnoughGemPopUp(offer.gemCost);
        }
    }
}
