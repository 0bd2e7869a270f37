using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ClaimAchievementGemEffect : MonoBehaviour
{
    public int endAngle;

    public int gemAmount;

    public int gemCount;

    public int startAngle;
}
