using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MonthlyLevelManager : MonoSingleton<MonthlyLevelManager>
{
    public event Action OnInit;
}
