using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MonsterGoldBoostSpecialPowerUp
{
    public float DurationRemaining;

    public bool IsActive;

    public int level;

    public event Action OnActivated;

    public event Action OnDeactivated;
}
