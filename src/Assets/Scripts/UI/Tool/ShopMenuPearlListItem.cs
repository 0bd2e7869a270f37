/*
 * Fills one shop row for a pearl item, building its name from a localized format with the item's
 * quantity, setting description, buy button and thumbnail, and showing either the gem button or
 * the real-money button depending on isIAP.
 */
using UnityEngine;

public class ShopMenuPearlListItem : ShopMenuListItem {
    private const string PEARLFORMAT = "gemgenericformat_name";

    public override void UpdateDisplayInfo() {
        if(currentShopItem != null) {
            // The format text is looked up in the "Shop" table; its placeholder receives the
            // quantity.
            UpdateNameText(string.Format(Evmevan.Language.Get(PEARLFORMAT, "Shop"), currentShopItem.quantity));
            UpdateDescriptionText(currentShopItem.Description);
            UpdateBuyButton(currentShopItem);
            UpdateThumbnailSprite(currentShopItem.spriteName);
            if(currentShopItem.isIAP) {
                // Null checks let rows that lack either button still update.
                if(buyWithGemButton != null) { buyWithGemButton.gameObject.SetActive(false); }
                if(buyWithRealMoneyButton != null) { buyWithRealMoneyButton.gameObject.SetActive(true); }
            }
            else {
                if(buyWithGemButton != null) { buyWithGemButton.gameObject.SetActive(true); }
                if(buyWithRealMoneyButton != null) { buyWithRealMoneyButton.gameObject.SetActive(false); }
            }
        }
    }
}
