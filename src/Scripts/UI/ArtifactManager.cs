using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ArtifactManager : MonoSingleton<ArtifactManager>
{
    public int ArtifactsCount;

    public event Action OnArtifactsUpdated;

    public Artifact BuyArtifact(int cost)
    {
        throw new NotImplementedException();
    }

    public BigNumber CalculateSellArtifactRelicRegained(Artifact currentDisplayedArtifact)
    {
        throw new NotImplementedException();
    }

    public BigNumber SellArtifact(Artifact currentDisplayedArtifact)
    {
        throw new NotImplementedException();
    }

    public void UpgradeArtifact(Artifact currentDisplayedArtifact, BigNumber upgradeCost, int upgradeLevels)
    {
        throw new NotImplementedException();
    }
}
