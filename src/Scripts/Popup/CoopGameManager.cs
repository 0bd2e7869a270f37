using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CoopGameManager : MonoSingleton<CoopGameManager>
{
    public bool IsAdFight;

    public void EnterCoopMode()
    {
        throw new NotImplementedException();
    }

    public void LeaveCoopMode()
    {
        throw new NotImplementedException();
    }

    public void RestartCoopMode()
    {
        throw new NotImplementedException();
    }

    public void TriggerAdFight()
    {
        throw new NotImplementedException();
    }

    public void TriggerRevive()
    {
        throw new NotImplementedException();
    }
}
