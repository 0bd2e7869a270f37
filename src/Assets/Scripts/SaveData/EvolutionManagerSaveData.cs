/*
 * Saved evolution counts, new flags and gild levels, keyed by string.
 */
using System.Collections.Generic;
public class EvolutionManagerSaveData
{
    public Dictionary<string, EvolutionSaveData> Evolutions;
}

public class EvolutionSaveData
{
    public int Count;
    public bool New;
    public int GildLevel;
}
