using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ConchExplosionEffect : MonoBehaviour
{
    public int conchAmount;

    public int endAngle;

    public bool isLegendary;

    public int startAngle;
}
