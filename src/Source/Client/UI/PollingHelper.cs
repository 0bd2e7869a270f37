using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PollingHelper : MonoSingleton<PollingHelper>
{
    public event Action OnLateUpdate;

    public event Action OnOneSecondInterval;

    public event Action OnUpdate;
}
