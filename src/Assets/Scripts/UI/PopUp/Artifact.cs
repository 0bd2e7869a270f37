using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Artifact
{
    public class Utils
    {
        public static BigNumber RoundArtifactCost(BigNumber cost)
        {
            throw new NotImplementedException();
        }
    }

    public float CostFactorX;

    public float CostFactorY;

    public ArtifactData data;

    public string Description;

    public tk2dSpriteData Icon;

    public bool IsLevelMaxed;

    public int Level;

    public int MaxLevel;

    public string Name;

    public ParentSet parentSet;

    public event Action OnUpdated;

    public Stat[] GetNextLevelStats(bool arg0)
    {
        throw new NotImplementedException();
    }

    public Stat[] GetStats(bool arg0)
    {
        throw new NotImplementedException();
    }
}
