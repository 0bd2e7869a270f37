/*
 * Per-family slot settings: creature, spawn weight, unlock level and evolution tiers.
 */
using System;

[Serializable]
public class PlayerCreatureSlotBaseSetting
{
    public CreatureData creatureData;
    public int spawnWeight;
    public int unlockLevel;
    public NextEvolutionTierData[] evolutionTiers = new NextEvolutionTierData[0];
}
