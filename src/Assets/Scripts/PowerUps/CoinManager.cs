using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CoinManager : MonoSingleton<CoinManager>
{
    public void CreateCoinDrop(BigNumber coinsAmountFromTap, Vector3 coinCreateTransformPosition, Vector3 coinEndPosition)
    {
        throw new NotImplementedException();
    }

    public void CreateCoinExplosion(BigNumber totalGold)
    {
        throw new NotImplementedException();
    }
}
