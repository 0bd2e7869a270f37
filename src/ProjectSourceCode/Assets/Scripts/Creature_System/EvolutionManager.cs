using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EvolutionManager : MonoSingleton<EvolutionManager>
{
    public EvolutionCreatureInfo GetEvolutionCreatureInfo(string shortKey)
    {
        throw new NotImplementedException();
    }

    public void RecordEvolution(int slotIndex, EvolutionData newEvolution)
    {
        throw new NotImplementedException();
    }
}
