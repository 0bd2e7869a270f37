/*
 * Shows one chest offer from a ShopItem, with a localized name built from its quantity and its
 * sprite, and buys it through ShopManager when the button is clicked. The click handler reads
 * currentShopItem, so AssignShopItem should run before a click. After a purchase the row raises
 * OnChestPurchased, plays a sound, reports IAP sales to analytics and saves the game. It follows
 * the item's OnUpdated event, moving that subscription when a new item is assigned and dropping it
 * on destroy.
 */
using System;
using UnityEngine;

public class ChestIAPItem : MonoBehaviour {
	public tk2dTextMesh nameText;
	public tk2dBaseSprite thumbnailSprite;
	public IAPSpriteButton buyButton;

	protected ShopItem currentShopItem;

	public event Action<ChestIAPItem, ShopItem> OnChestPurchased;

	public virtual void Init()
	{
		buyButton.OnClick += BuyButtonClickHandler;
	}

	/* PRIVATE METHODS */
	protected virtual void BuyButtonClickHandler()
    {
        // The callback's receipt data is used only in the analytics event for IAP items.
        MonoSingleton<ShopManager>.Instance.RequestItemPurchase(currentShopItem, MonoSingleton<CloudSaveManager>.Instance.UserId, (string[] receiptValidationData) =>
        {
            TriggerChestPurchased();

            MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.BUY_GEM, false, 1f);

            if (currentShopItem.isIAP)
            {
                AnalyticsManager.SendBusinessEvent(currentShopItem, receiptValidationData, "ChestPopUp", "Chests");
            }

            MonoSingleton<GameManager>.Instance.SaveGame(true);
        });
    }

	protected void TriggerChestPurchased() {
		if (OnChestPurchased != null) {
			OnChestPurchased(this, currentShopItem);
		}
	}

	/* PUBLIC METHODS */
	public void AssignShopItem(ShopItem shopItem)
	{
		// Unassign to current shopItem
		if (currentShopItem != null)
		{
			// Without this, updates to the old item would keep redrawing this row after it shows
			// another item.
			currentShopItem.OnUpdated -= ShopItemUpdatedHandler;
		}

		// Assign ourself to this shopItem
		currentShopItem = shopItem;
		currentShopItem.OnUpdated += ShopItemUpdatedHandler;

		// Also assign to button
		buyButton.AssignShopItem(currentShopItem);

		UpdateDisplayInfo();
	}

	void OnDestroy()
	{
		if (currentShopItem != null)
		{
			currentShopItem.OnUpdated -= ShopItemUpdatedHandler;
		}
	}

	/* EVENT HANDLING */
	private void ShopItemUpdatedHandler()
	{
		UpdateDisplayInfo();
	}

	public virtual void UpdateDisplayInfo() {
		// Drawing is skipped until an item is assigned, because both update methods read
		// currentShopItem.
		if (currentShopItem != null) {
			UpdateNameText();
			UpdateThumbnailSprite();
		}
	}

	public virtual void UpdateNameText() {
		nameText.SetLanguageFormatText("ui_textformat_chest", "Game", new object[] { currentShopItem.quantity });	
	}

	public virtual void UpdateThumbnailSprite() {
		thumbnailSprite.SetSprite(currentShopItem.spriteName);
	}
}
