using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class VipSubscriptionOfferButton : MonoBehaviour
{
    public bool IsEnabled;

    public Transform particleSystemContainer;

    public event Action OnClick;

    public void RefreshSprite()
    {
        throw new NotImplementedException();
    }
}
