using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EventBugManager : MonoSingleton<EventBugManager>
{
    public event Action OnPremiumSpawnBegin;

    public event Action OnPremiumSpawnEnded;
}
