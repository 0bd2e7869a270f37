using System;

// One mutation: its texts and icon, its set, its cost factors and the stats it gives per level
[Serializable]
public class ArtifactData
{
    public int id;
    public string nameKey = "";
    public string descriptionKey = "";
    public string iconSpriteName = "";
    public string analyticsName = "";
    public int parentSetIndex;
    public int maxLevel;
    public float costFactorX = 1f;
    public float costFactorY = 1.5f;
    public Stat.Type damageStatType = Stat.Type.AllCreatureArtifactDamageIncrease;
    public int damagePerLevel = 10;
    public Stat.Type bonusStatType = Stat.Type.GoldDropped;
    public int bonusPerLevel = 5;
}
