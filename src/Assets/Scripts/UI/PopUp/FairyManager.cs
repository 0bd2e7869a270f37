using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FairyManager : MonoSingleton<FairyManager>
{
    public int EventFairyLevel;

    public int FragmentDrop;

    public bool isMaxLevel;

    public int MaxLevel;

    public object NextLvFragmentDrop;

    public int UpgradeFairyPrice;

    public string GetFairyBonusAdDescription(Fairy.Bonus currentFairyBonus)
    {
        throw new NotImplementedException();
    }

    public string GetFairyBonusAdTitle(Fairy.Bonus currentFairyBonus)
    {
        throw new NotImplementedException();
    }

    public void UpgradeEventFairyLevel(int arg0)
    {
        throw new NotImplementedException();
    }
}
