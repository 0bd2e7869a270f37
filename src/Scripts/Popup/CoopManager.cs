using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CoopManager : MonoSingleton<CoopManager>
{
    public enum ServerResult
    {
        SUCCESS,
        CHEATER,
        FEATURE_NOT_AVAILABLE,
        NO_INTERNET,
        VERSION_MISMATCH,
        FAILED,
    }

    public List<CoopHelpers> CoopHelpersList;

    public int CurrentLevelExp;

    public int ExpToNextLevel;

    public bool IsFreeEntryAvailable;

    public int NormalReptileKillCount;

    public int PlayerLevel;

    public int PooledExp;

    public int SelectedDifficulty;

    public List<object> ThankTokens;

    public float TimeUntilNextFreeEntry;

    public void AddChest(int quantity)
    {
        throw new NotImplementedException();
    }

    public void AddEventChest(int quantity)
    {
        throw new NotImplementedException();
    }

    public int AddExp(int pooledExp)
    {
        throw new NotImplementedException();
    }

    public void EnterCoopBattle(object initNewCoopHelper, Action<CoopManager.ServerResult> arg1)
    {
        throw new NotImplementedException();
    }

    public bool GiveFreeEntry()
    {
        throw new NotImplementedException();
    }

    public void ResetPooledExp()
    {
        throw new NotImplementedException();
    }

    public void SendContribution(Action<CoopManager.ServerResult> arg0)
    {
        throw new NotImplementedException();
    }

    public void SetDifficulty(int selectorLevel)
    {
        throw new NotImplementedException();
    }
}
