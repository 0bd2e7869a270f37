using System;
using UnityEngine;

/// <summary>
/// Serialized shop state with one subscription record: start date and day count.
/// </summary>
public class ShopSaveData
{
    public SubscriptionSaveData VipData;
}

public class SubscriptionSaveData
{
    public DateTime StartDate;
    public int Days;
}
