using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PlayerCreatureSlot : CreatureSlot
{
    public GameObject Creature;

    public EvolutionData CurrentEvolutionData;

    public List<int> EvolutionSelections;

    public NextEvolutionTierData NextEvolutionTierData;

    public void AddStat(Stat stat)
    {
        throw new NotImplementedException();
    }

    public void ChangeCreatureData(CreatureData newCreatureData)
    {
        throw new NotImplementedException();
    }

    public EvolutionData[] GetSelectedEvolutionData()
    {
        throw new NotImplementedException();
    }

    public void TriggerCreatureChanged()
    {
        throw new NotImplementedException();
    }

}
