/*
 * One shop entry: where it is priced, what it grants and how it is shown. Name and description
 * come from the Shop sheet by shortKey, and the price text depends on isIAP. For a real-money
 * item, SetIAPProduct attaches the store product, overwrites price with its value and raises
 * OnUpdated so shown prices can refresh. Subclasses may override the price, texts and granted
 * items.
 */
using System;
using Evmevan;

public class ShopItem
{
    public enum CurrencyType
    {
        Gem,
        RealMoney,
        Gold,
    }

    [Serializable]
    public class ItemData
    {
        public ShopItem.ItemType itemType;

        public int quantity;
    }

    public enum ItemType
    {
        Gems,
        MassiveGold,
        RefreshSkills,
        InstantKill,
        AutoTap,
        Chest,
        UltimateGoldBoost,
        Charge,
        AllPowers,
        Bundle,
        EvmevanCrab,
        Crystals,
        GarnetGemFullSet,
        AmethystGemFullSet,
        EmeraldGemFullSet,
        EventChest,
        SkillPoint,
        Skin_XMAS2018_IAP1,
        Skin_XMAS2018_IAP2,
        Skin_XMAS2018_IAP3,
        Skin_CNY2019_IAP1,
        Skin_CNY2019_IAP2,
        Skin_CNY2019_IAP3,
        VipSubscription,
        PrestigeNoReset,
    }

    public const string SHEET_SHOP = "Shop";

    public string identifier;

    public string shortKey;

    public bool isConsumable;

    public bool isIAP;

    public string spriteName;

    public ShopItem.CurrencyType currency;

    public double price;

    public ShopItem.ItemType itemType;

    public int quantity;

    public ShopItem.ItemData itemData;

    public Func<bool> enabledDelegate;

    public string analyticsItemType;

    public string analyticsItemId;

    public event Action OnUpdated;

    protected IAPProduct product;

    /// <summary>
    /// FormattedPrice reads this for items that are not IAP, so an override changes the amount
    /// shown.
    /// </summary>
    public virtual double Price
    {
        get { return price; }
    }

    // Real-money items show the store's price; pearl and gold items their amount
    public string FormattedPrice
    {
        get
        {
            if (isIAP)
            {
                // Shows "-" until SetIAPProduct has given a product.
                return product != null ? product.m_price : "-";
            }
            return ((BigNumber)Price).ToGameDisplayString();
        }
    }

    public virtual string SpecialPriceText
    {
        get { return null; }
    }

    public virtual string Name
    {
        // For shortKey "autotap" this looks up "autotap_name" in the Shop sheet; Description uses
        // "_desc" the same way.
        get { return Language.Get(shortKey + "_name", SHEET_SHOP); }
    }

    public virtual string Description
    {
        get { return Language.Get(shortKey + "_desc", SHEET_SHOP); }
    }

    public virtual ShopItem.ItemData[] GetItemData()
    {
        // The base item grants only its own itemData, as a one-element array.
        return new ShopItem.ItemData[] { itemData };
    }

    public void SetIAPProduct(IAPProduct product)
    {
        this.product = product;
        // Expects a non-null product; price then holds the store's value, not the configured one.
        price = product.m_priceValue;
        if (OnUpdated != null)
        {
            OnUpdated();
        }
    }
}
