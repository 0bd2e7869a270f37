/*
 * Displays one suggested shop item and buys it when its button is pressed. AssignShopItem stores
 * the item, subscribes to its OnUpdated event and fills the texts, thumbnail and price, and later
 * item updates refresh the same fields. In the purchase callback it totals the gem rewards and
 * plays the gem effect and sound. It then logs analytics for real-money items, hides the
 * not-enough-gem pop-up and raises OnItemPurchased.
 */
using UnityEngine;

public class NotEnoughGemPopUpListItem : MonoBehaviour 
{
    /// <summary>
    /// Raised at the end of the purchase callback, after the pop-up has been hidden.
    /// </summary>
    public event System.Action OnItemPurchased;

    [SerializeField] public tk2dTextMesh nameText;
    [SerializeField] public tk2dTextMesh descriptionText;
    [SerializeField] public tk2dTextMesh quantityText;
    [SerializeField] public tk2dBaseSprite thumbnailSprite;
    [SerializeField] public BuyButton buyButton;

    private ShopItem currentShopItem;

    private void Awake()
    {
        // Wired once in Awake; each click buys whatever currentShopItem holds at that moment.
        buyButton.OnClickUIItem += BuyButtonClickHandler;
    }

    private void BuyButtonClickHandler(tk2dUIItem uiItem)
    {
        // The callback reads currentShopItem when it runs, not when the click happened.
        ShopManager.Instance.RequestItemPurchase(currentShopItem, CloudSaveManager.Instance.UserId, (receiptValidationData) =>
        {
            ShopItem.ItemData[] itemData = currentShopItem.GetItemData();
            int gemRewardQuantity = 0;

            // Only Gems entries count, so other bundled types add nothing to the effect.
            for (int i = 0; i < itemData.Length; i++)
            {
                if (itemData[i].itemType == ShopItem.ItemType.Gems)
                {
                    gemRewardQuantity += itemData[i].quantity;
                }
            }

            if (gemRewardQuantity > 0)
            {
                // The second argument scales from 10 at 0 gems to 50 at 12000 gems; e.g. 3000 gems
                // gives Lerp(10, 50, 0.25) = 20. Mathf.Lerp clamps t, so larger packs stay at 50.
                UIManager.Instance.ShowReceiveGemEffect(gemRewardQuantity, Mathf.FloorToInt(Mathf.Lerp(10, 50, gemRewardQuantity / 12000f)));
                AudioManager.Instance.PlaySoundEffect(Audio.BUY_GEM);
            }

            if (currentShopItem.isIAP)
            {
                // Only real-money items send a business event.
                AnalyticsManager.SendBusinessEvent(currentShopItem, receiptValidationData, "NotEnoughPearlPopUp", "Pearls");
            }

            PopUpManager.Instance.HidePopUp(PopUpManager.PopUpType.NOT_ENOUGH_GEM, false);

            if (OnItemPurchased != null)
            {
                OnItemPurchased();
            }
        });
    }

    public void AssignShopItem(ShopItem shopItem)
    {
        currentShopItem = shopItem;
        // Subscribing lets later changes to the item refresh this row through UpdateDisplayInfo.
        currentShopItem.OnUpdated += ShopItemUpdatedHandler;
        UpdateDisplayInfo();
    }

    private void ShopItemUpdatedHandler()
    {
        UpdateDisplayInfo();
    }

    public void UpdateDisplayInfo()
    {
        if (currentShopItem != null)
        {
            // The item's Name goes into descriptionText and its Description into quantityText;
            // nameText is set separately by the pop-up with a slot label.
            UpdateDescriptionText(currentShopItem.Name);
            UpdateQuantityText(currentShopItem.Description);

            UpdateBuyButton(currentShopItem);

            UpdateThumbnailSprite(currentShopItem.spriteName);
        }
    }

    public void UpdateNameText(string name)
    {
        nameText.SetText(name);
    }

    public void UpdateDescriptionText(string description)
    {
        descriptionText.SetText(description);
    }

    public void UpdateQuantityText(string quantity)
    {
        quantityText.SetText(quantity);
    }

    public void UpdateThumbnailSprite(tk2dSpriteData spriteData)
    {
        thumbnailSprite.SetSprite(spriteData);
    }

    public void UpdateThumbnailSprite(string spriteName)
    {
        thumbnailSprite.SetSprite(spriteName);
        // Scales x and y to 0.58; the tk2dSpriteData overload leaves the scale unchanged.
        thumbnailSprite.scale = new Vector3(0.58f, 0.58f, 1);
    }

    public void UpdateBuyButton(ShopItem shopItem)
    {
        buyButton.UpdateCostText(shopItem.FormattedPrice);
    }
}
