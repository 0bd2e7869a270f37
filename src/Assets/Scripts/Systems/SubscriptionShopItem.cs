using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class SubscriptionShopItem : ShopItem
{
    public ObscuredInt collectedDays;

    public ShopItem.ItemData[] dailyItems;

    public bool IsActive;

    public DateTime? startDate;

    public void Activate(DateTime serverUtcTime)
    {
        throw new NotImplementedException();
    }
}
