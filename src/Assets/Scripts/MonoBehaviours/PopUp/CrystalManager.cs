using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CrystalManager : MonoSingleton<CrystalManager>
{
    public enum CrystalType
    {
        Amethyst,
        Emerald,
        Garnet,
    }

    public int TotalCrystalCount;

    public event Action<CrystalData> OnCrystalAcquired;

    public void AcquireCrystal(CrystalData crystalData)
    {
        throw new NotImplementedException();
    }

    public void AcquireCrystal(CrystalData[] pack)
    {
        throw new NotImplementedException();
    }

    public int GetCrystalBonusDamageStatAmount(CrystalManager.CrystalType crystalType)
    {
        throw new NotImplementedException();
    }

    public CrystalData[] GetCrystalDataByType(CrystalManager.CrystalType amethyst)
    {
        throw new NotImplementedException();
    }

    public int GetCrystalFullSetCount()
    {
        throw new NotImplementedException();
    }

    public int GetCrystalFullSetDamageMultiplier(int arg0 = default)
    {
        throw new NotImplementedException();
    }

    public int GetCrystalSetCount(CrystalManager.CrystalType crystalType)
    {
        throw new NotImplementedException();
    }

    public int GetCrystalSetDamageMultiplier(CrystalManager.CrystalType crystalType)
    {
        throw new NotImplementedException();
    }

    public object GetCrystalSetDamageMultiplier(int arg0)
    {
        throw new NotImplementedException();
    }

    public CrystalData[] GetMinCrystals()
    {
        throw new NotImplementedException();
    }

    public List<CrystalData> GetNewAcquiredCrystals()
    {
        throw new NotImplementedException();
    }

    public CrystalData GetRandomNewCrystal()
    {
        throw new NotImplementedException();
    }

    public void ResetNewAcquiredCrystals()
    {
        throw new NotImplementedException();
    }

    public void UnsetAllNewCrystals()
    {
        throw new NotImplementedException();
    }
}
