using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class IAPSpriteButton
{
    public bool IsEnabled;

    public event Action OnClick;

    public void AssignShopItem(ShopItem currentShopItem)
    {
        throw new NotImplementedException();
    }
}
