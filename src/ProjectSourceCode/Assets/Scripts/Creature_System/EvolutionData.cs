using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EvolutionData
{
    public CreatureData creatureData;

    public int dpsToDamageIncrease;

    public List<Stat> statBonus;
}
