/*
 * Binds one shop item to a list entry: name, description, thumbnail, price text and two buy
 * buttons, one for gems or gold and one for real money. Only one of the two buttons shows,
 * depending on whether the item is an in-app purchase. Assigning an item subscribes to its updates
 * so the display refreshes itself. While the entry is enabled, the description and price are also
 * refreshed every second. A click runs the purchase checks and, if they pass, asks the shop
 * manager to buy; the gem effect and analytics run in the purchase callback.
 */
using UnityEngine;

public class ShopMenuListItem : MonoBehaviour {

    public ShopMenuList parentList;

    public tk2dUILayout uiLayout;
    public tk2dTextMesh nameText;
    public tk2dTextMesh descriptionText;
    public tk2dBaseSprite thumbnailSprite;

    public BuyButton buyWithGemButton;
    public BuyButton buyWithRealMoneyButton;

    /// <summary>
    /// When false, a zero price blocks the purchase of gem and gold items, and for gem items it
    /// also disables the buttons.
    /// </summary>
    public bool allowFreeItem;

    protected ShopItem currentShopItem;
    /// <summary>
    /// Derived classes that override Init replace the button wiring done here.
    /// </summary>
    protected virtual void Awake() {
        Init();
    }
    public virtual void Init() {
        buyWithGemButton.OnClickUIItem += BuyButtonClickHandler;
        buyWithRealMoneyButton.OnClickUIItem += BuyButtonClickHandler;
    }
    protected virtual void OnEnable() {
        // Refreshes the description and price about once a second while the entry is active; the
        // repeat is cancelled on disable and started again on each enable.
        InvokeRepeating("UpdateStatInfo", 0.01f, 1f);
    }
    protected virtual void OnDisable() {
        CancelInvoke("UpdateStatInfo");
    }
    
    /// <summary>
    /// The checks run in order: first the item's own enabled rule, then, by currency, a free-item
    /// rule and an affordability check; an item of any other currency passes on the enabled rule
    /// alone.
    /// </summary>
    protected virtual void BuyButtonClickHandler(tk2dUIItem uiItem) {
        bool shouldExecuteAction = true;

        //If there is a rule of conditions for disabling the purchase, check it.
        if(currentShopItem.enabledDelegate != null) {
            shouldExecuteAction = currentShopItem.enabledDelegate();
        }

        // in gem shop, checking gem
        if(shouldExecuteAction) {
            if(currentShopItem.currency == ShopItem.CurrencyType.Gem) {
                // free item: disable
                if(currentShopItem.Price == 0) {
                    if(!allowFreeItem) {
                        shouldExecuteAction = false;
                    }
                    else {
                        shouldExecuteAction = true;
                    }
                }
                else {
                    // not enough gems: disable
                    if(currentShopItem.Price <= PlayerSystem.Instance.DisplayedGems) {
                        shouldExecuteAction = true;
                    }
                    else {
                        shouldExecuteAction = false;
                        // Only the gem path shows a popup on a shortfall; the check above compares
                        // the price against the displayed gem count.
                        MonoSingleton<UIManager>.Instance.ShowNotEnoughGemPopUp(System.Convert.ToInt32(currentShopItem.Price));
                    }
                }
            }
            // in gold shop, checking gold
            else if(currentShopItem.currency == ShopItem.CurrencyType.Gold) {
                // free item: disable
                if(currentShopItem.Price == 0) {
                    if(!allowFreeItem) {
                        shouldExecuteAction = false;
                    }
                    else {
                        shouldExecuteAction = true;
                    }
                }
                else {
                    // not enough gold: disable
                    if((BigNumber)currentShopItem.Price <= PlayerSystem.Instance.DisplayedGold) {
                        shouldExecuteAction = true;
                    }
                    else {
                        // An unaffordable gold item is simply not bought, and no popup is shown.
                        shouldExecuteAction = false;
                    }
                }
            }
        }


        if(shouldExecuteAction) {
            // The callback reads currentShopItem when it runs, so it uses whatever item is
            // assigned at that moment.
            MonoSingleton<ShopManager>.Instance.RequestItemPurchase(currentShopItem, MonoSingleton<CloudSaveManager>.Instance.UserId, receiptValidationData => {
                var items = currentShopItem.GetItemData();
                int totalPearlPurchased = 0;
                for(int i = 0; i < items.Length; ++i) {
                    if(items[i].itemType == ShopItem.ItemType.Gems) {
                        totalPearlPurchased += items[i].quantity;
                    }
                }
                if(totalPearlPurchased > 0) {
                    // The effect size scales with the gems bought, floored and capped: 3000 gems
                    // gives Lerp(10, 50, 0.25) = 20, and 12000 or more gives 50.
                    MonoSingleton<UIManager>.Instance.ShowReceiveGemEffect(totalPearlPurchased, Mathf.FloorToInt(Mathf.Lerp(10, 50, totalPearlPurchased / 12000f)));
                    MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.BUY_GEM);
                }

                if(currentShopItem.isIAP) {
                    AnalyticsManager.SendBusinessEvent(currentShopItem, receiptValidationData, "ShopTab", "Pearls");
                }
            });
        }
        // Runs right after the request, without waiting for the purchase callback.
        UpdateStatInfo();
    }
    public virtual void AssignShopItem(ShopItem shopItem) {
        // Unsubscribes from the old item first so its updates no longer repaint this entry.
        if(currentShopItem != null) {
            currentShopItem.OnUpdated -= ShopItemUpdatedHandler;
        }
        currentShopItem = shopItem;
        currentShopItem.OnUpdated += ShopItemUpdatedHandler;

        UpdateDisplayInfo();
    }
    private void ShopItemUpdatedHandler() {
        UpdateDisplayInfo();
    }
    public virtual void UpdateDisplayInfo() {
        if(currentShopItem != null) {
            UpdateNameText(currentShopItem.Name);
            UpdateDescriptionText(currentShopItem.Description);
            UpdateBuyButton(currentShopItem);
            UpdateThumbnailSprite(currentShopItem.spriteName);
            if(currentShopItem.isIAP) {
                if(buyWithGemButton != null) { buyWithGemButton.gameObject.SetActive(false); }
                if(buyWithRealMoneyButton != null) { buyWithRealMoneyButton.gameObject.SetActive(true); }
            }
            else {
                if(buyWithGemButton != null) { buyWithGemButton.gameObject.SetActive(true); }
                if(buyWithRealMoneyButton != null) { buyWithRealMoneyButton.gameObject.SetActive(false); }
            }

        }
    }
    public void UpdateStatInfo() {
        if(currentShopItem != null) {
            UpdateDescriptionText(currentShopItem.Description);
            UpdateBuyButton(currentShopItem);
        }
    }
    public void UpdateNameText(string name) {
        nameText.SetText(name, true);
    }
    public void UpdateDescriptionText(string description) {
        descriptionText.SetText(description, true);
    }
    public void UpdateThumbnailSprite(tk2dSpriteData spriteData) {
        thumbnailSprite.SetSprite(spriteData);
    }
    public void UpdateThumbnailSprite(string spriteName) {
        thumbnailSprite.SetSprite(spriteName);
    }

    /// <summary>
    /// A price of zero or less shows the item's special price text if it has one, and a cost of 0
    /// otherwise.
    /// </summary>
    public virtual void UpdateBuyButton(ShopItem shopItem) {
        if(shopItem.Price > 0) {
            buyWithGemButton.UpdateCostText(shopItem.FormattedPrice);
            buyWithRealMoneyButton.UpdateCostText(shopItem.FormattedPrice);
        }
        else {
            if(!string.IsNullOrEmpty(shopItem.SpecialPriceText)) {
                buyWithGemButton.UpdateZeroCostText(shopItem.SpecialPriceText);
                buyWithRealMoneyButton.UpdateZeroCostText(shopItem.SpecialPriceText);
            }
            else {
                buyWithGemButton.UpdateCostText(0);
                buyWithRealMoneyButton.UpdateCostText(0);
            }
        }

        // Only the enabled rule and the free-gem-item rule disable the buttons here; affordability
        // is left to the click handler, so an unaffordable item stays clickable and is turned down
        // there.
        bool isEnabled = true;

        //If there is a rule of conditions for disabling the purchase, check it.
        if(shopItem.enabledDelegate != null) {
            isEnabled = shopItem.enabledDelegate();
        }

        // in gem shop, checking gem
        if(isEnabled) {
            if(shopItem.currency == ShopItem.CurrencyType.Gem) {
                // free item: disable
                if(shopItem.Price == 0) {
                    if(!allowFreeItem) {
                        isEnabled = false;
                    }
                    else {
                        isEnabled = true;
                    }
                }
            }
        }

        buyWithGemButton.IsEnabled = isEnabled;
        buyWithRealMoneyButton.IsEnabled = isEnabled;
    }
}
