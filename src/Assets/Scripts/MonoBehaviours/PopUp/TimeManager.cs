using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class TimeManager : MonoSingleton<TimeManager>
{
    public bool IsServerTimeSync;

    public DateTime ServerUtcTime;

    public void SyncServerTime()
    {
        throw new NotImplementedException();
    }
}
