using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CrystalExplosionEffect : MonoBehaviour
{
    public List<CrystalData> crystalDataList;

    public int endAngle;

    public int startAngle;
}
