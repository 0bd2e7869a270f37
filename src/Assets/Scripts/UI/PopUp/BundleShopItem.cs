/// <summary>
/// A shop item bundling several items; GetItemData returns the bundled item data array.
/// </summary>
public class BundleShopItem : ShopItem
{
    public ShopItem.ItemType[] bundledItemTypes;

    public int[] bundledItemQuantity;

    public ShopItem.ItemData[] bundledItemData;

    public override ShopItem.ItemData[] GetItemData()
    {
        return bundledItemData;
    }
}
