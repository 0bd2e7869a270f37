using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ShopItem
{
    public enum CurrencyType
    {
        Gem,
        RealMoney,
        Gold,
    }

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

    public string analyticsItemId;

    public string analyticsItemType;

    public ShopItem.CurrencyType currency;

    public string Description;

    public Func<bool> enabledDelegate;

    public BigNumber FormattedPrice;

    public string identifier;

    public bool isConsumable;

    public bool isIAP;

    public ShopItem.ItemData itemData;

    public ShopItem.ItemType itemType;

    public string Name;

    public double price;

    public double Price;

    public int quantity;

    public string shortKey;

    public string SpecialPriceText;

    public string spriteName;

    public event Action OnUpdated;

    public ShopItem.ItemData[] GetItemData()
    {
        throw new NotImplementedException();
    }

    public void SetIAPProduct(IAPProduct product)
    {
        throw new NotImplementedException();
    }
}
