using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RandomEx
{
    public static bool Chance(int goldenChance, int arg1)
    {
        throw new NotImplementedException();
    }

    public static string Choice(List<string> monsterNameList)
    {
        throw new NotImplementedException();
    }

    public static CreatureSlot WeightedChoice(List<CreatureSlot> unlockedCreatureSlotsList, int[] creatureSlotWeights)
    {
        throw new NotImplementedException();
    }

    public static ShadowCreatureSlot WeightedChoice(List<ShadowCreatureSlot> unlockedShadowCreatureSlotsList, int[] creatureSlotWeights)
    {
        throw new NotImplementedException();
    }
}
