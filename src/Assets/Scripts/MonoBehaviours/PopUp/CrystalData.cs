using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using CodeStage.AntiCheat.ObscuredTypes;

public class CrystalData
{
    public ObscuredInt crystalCount;

    public int crystalIndex;

    public bool isNewCrystal;

    public CrystalData Clone()
    {
        throw new NotImplementedException();
    }
}
