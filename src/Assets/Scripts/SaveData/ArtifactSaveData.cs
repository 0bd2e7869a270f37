/*
 * Artifact save data: each artifact has a level and a BigNumber relic amount, kept by int key with
 * ordering and cost lists. The _v3_2_2 classes are an older layout with int relics.
 */
using System.Collections.Generic;


public class ArtifactSaveData {
    public int Lvl;
    public BigNumber Relics;
}

public class ArtifactSaveData_v3_2_2
{
    public int Lvl;
    public int Relics;
}


public class ArtifactManagerSaveData
{
    public Dictionary<int, ArtifactSaveData> Artifacts;
    public List<int> OrderedId;
    public List<int> BuyCost;

    /// <summary>
    /// Shares the old lists by reference and rebuilds the dictionary, wrapping each int relic count
    /// in a BigNumber; oldData.Artifacts must not be null.
    /// </summary>
    public void ParseFrom(ArtifactManagerSaveData_v3_2_2 oldData)
    {
        OrderedId = oldData.OrderedId;
        BuyCost = oldData.BuyCost;
        Artifacts = new Dictionary<int, ArtifactSaveData>();
        foreach (KeyValuePair<int, ArtifactSaveData_v3_2_2> entry in oldData.Artifacts)
        {
            Artifacts.Add(entry.Key, new ArtifactSaveData() { Lvl = entry.Value.Lvl, Relics = new BigNumber(entry.Value.Relics)});
        }
    }
}

public class ArtifactManagerSaveData_v3_2_2
{
    public Dictionary<int, ArtifactSaveData_v3_2_2> Artifacts;
    public List<int> OrderedId;
    public List<int> BuyCost;
}
