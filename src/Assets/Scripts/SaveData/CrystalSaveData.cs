/*
 * Saved crystal counts and new flags, keyed by int.
 */
using System.Collections.Generic;
public class CrystalSaveData
{
    public int Count;
    public bool New;
}

public class CrystalManagerSaveData
{
    public Dictionary<int, CrystalSaveData> Crystals;
}
