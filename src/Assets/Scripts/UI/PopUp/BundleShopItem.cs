using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class BundleShopItem : ShopItem
{
    public ShopItem.ItemData[] bundledItemData;

    public int[] bundledItemQuantity;

    public ShopItem.ItemType[] bundledItemTypes;
}
