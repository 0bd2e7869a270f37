using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class AnalyticsManager
{
    public enum ResourceFlowType
    {
        Sink,
        Source,
    }

    public static void SendBusinessEvent(ShopItem currentShopItem, string[] receiptValidationData, string arg2, string analyticsItemType)
    {
        throw new NotImplementedException();
    }

    public static void SendDesignEvent(string arg0)
    {
        throw new NotImplementedException();
    }

    public static void SendResourceEvent(AnalyticsManager.ResourceFlowType sink, string arg1, float cost, string arg3, string analyticsName)
    {
        throw new NotImplementedException();
    }

    public static void SendUniqueDesignEvent(string arg0, string arg1)
    {
        throw new NotImplementedException();
    }
}
