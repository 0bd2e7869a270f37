using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DynamicDescriptionShopItem : ShopItem
{
    public Func<object[]> dynamicDescriptionDelegate;

    public string specialPriceText;
}
