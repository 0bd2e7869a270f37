/*
 * One evolution step: the level required and the creatures to choose from.
 */
using System;

[Serializable]
public class NextEvolutionTierData
{
    public int levelRequirement;
    public EvolutionData[] evolutionChoices = new EvolutionData[0];
}
