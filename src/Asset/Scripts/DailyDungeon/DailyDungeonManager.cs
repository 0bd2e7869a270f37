using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DailyDungeonManager : MonoSingleton<DailyDungeonManager>
{
    public class Reward
    {
    }

    public bool IsAvailable;

    public bool IsBossDefeated;
}
