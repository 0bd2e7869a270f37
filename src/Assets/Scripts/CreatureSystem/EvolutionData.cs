/*
 * One evolution choice: the creature it becomes and the bonuses it grants.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class EvolutionData
{
    public CreatureData creatureData;
    public int dpsToDamageIncrease;
    public List<Stat> statBonus = new List<Stat>();
}
