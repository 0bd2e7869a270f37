/// <summary>
/// Keeps the price label in step with one assigned shop item by subscribing to its updates and
/// showing its price at once.
/// </summary>
public class IAPSpriteButton : SpriteButton
{
    public tk2dTextMesh priceText;

    private ShopItem currentShopItem;

    public void AssignShopItem(ShopItem currentShopItem)
    {
        // Unsubscribing first stops a previously assigned item from overwriting this item's price.
        if (this.currentShopItem != null)
        {
            this.currentShopItem.OnUpdated -= ShopItemUpdatedHandler;
        }
        this.currentShopItem = currentShopItem;
        currentShopItem.OnUpdated += ShopItemUpdatedHandler;
        ShopItemUpdatedHandler();
    }

    private void ShopItemUpdatedHandler()
    {
        priceText.SetText(currentShopItem.FormattedPrice);
    }
}
