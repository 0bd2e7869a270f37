using System;
using CodeStage.AntiCheat.ObscuredTypes;

public class SubscriptionShopItem : ShopItem
{
    public ShopItem.ItemData[] dailyItems;

    public DateTime? startDate;

    public ObscuredInt collectedDays;

    // Active for one day per daily item from the day it was bought
    public bool IsActive
    {
        get
        {
            return startDate.HasValue && MonoSingleton<TimeManager>.Instance.ServerUtcTime < startDate.Value.Date.AddDays(dailyItems.Length);
        }
    }

    public void Activate(DateTime serverUtcTime)
    {
        startDate = serverUtcTime;
        collectedDays = 0;
    }
}
