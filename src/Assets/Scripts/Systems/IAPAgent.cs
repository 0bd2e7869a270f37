using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class IAPAgent : MonoSingleton<IAPAgent>
{
    public void confirmPurchase(string identifier)
    {
        throw new NotImplementedException();
    }

    public void init(Action<IAPCode, string> initCallback)
    {
        throw new NotImplementedException();
    }

    public void purchaseItem(string identifier, Action<IAPCode, string, IAPVerifiedProduct> purchaseCompletedCallback)
    {
        throw new NotImplementedException();
    }

    public void requestIAPProduct(Action<IAPCode, string, List<IAPProduct>, List<IAPVerifiedProduct>> requestIAPProductCompletedCallback)
    {
        throw new NotImplementedException();
    }

    public void restorePurchases(Action<IAPCode, string, List<IAPVerifiedProduct>> restorePurchasesCompleteCallback)
    {
        throw new NotImplementedException();
    }

    public void setUserId(string userId)
    {
        throw new NotImplementedException();
    }
}
