using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PlayerSystem : MonoSingleton<PlayerSystem>
{
    public int BurrowCrabCount;

    public int DisplayedGems;

    public BigNumber DisplayedGold;

    public BigNumber DisplayedRelics;

    public float EvmevanCrabOfferRemainingTime;

    public double Gems;

    public ObscuredBigNumber Gold;

    public bool IsCheater;

    public static bool IsInstanceReady;

    public DateTime LastEvmevanCrabOfferDate;

    public string Name;

    public int PrestigeCount;

    public int Progress;

    public BigNumber Relics;

    public ObscuredBigNumber UncollectedOfflineGold;

    public event Action OnDisplayedGemsUpdated;

    public event Action OnDisplayedGoldUpdated;

    public event Action OnDisplayedRelicsUpdated;

    public event Action OnNameChanged;

    public void AddBurrowCrabCount(int amount)
    {
        throw new NotImplementedException();
    }

    public void AddDisplayedGems(int arg0)
    {
        throw new NotImplementedException();
    }

    public void AddDisplayedGold(BigNumber arg0)
    {
        throw new NotImplementedException();
    }

    public void AddDisplayedRelics(BigNumber arg0)
    {
        throw new NotImplementedException();
    }

    public void AddGems(int quantity)
    {
        throw new NotImplementedException();
    }

    public void AddGold(BigNumber coinsAmountFromTap)
    {
        throw new NotImplementedException();
    }

    public void AddRelics(BigNumber relicAmount)
    {
        throw new NotImplementedException();
    }

    public void ChangeName(string arg0)
    {
        throw new NotImplementedException();
    }

    public BigNumber GetCurrentLevelMonsterGold()
    {
        throw new NotImplementedException();
    }

    public void RecordGoldBoostAdWatched()
    {
        throw new NotImplementedException();
    }

    public void ResetEvmevanCrabOfferDate()
    {
        throw new NotImplementedException();
    }

    public void SetEvmevanCrabOfferDate(DateTime serverUtcTime)
    {
        throw new NotImplementedException();
    }

    public void SyncDisplayedGems()
    {
        throw new NotImplementedException();
    }
}
