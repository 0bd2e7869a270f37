/*
 * Holds a mutation's level and keeps the GlobalStatSystem in step with it. SetLevel removes the
 * stats applied for the old level, computes the new pair, adds them and raises OnUpdated. Stats
 * grow linearly with level, and the damage stat can be shown boosted by the artifact damage
 * increase.
 */
using System;
using UnityEngine;
using Evmevan;

// A mutation the player can own (Level > 0): it adds its stats to the GlobalStatSystem while owned
public class Artifact
{
    public class Utils
    {
        public static BigNumber RoundArtifactCost(BigNumber cost)
        {
            // Costs are rounded and never fall below one: 0.4 becomes 1 and 2.6 becomes 3.
            return BigNumber.Max(BigNumber.Round(cost), BigNumber.ONE);
        }
    }

    public readonly ArtifactData data;
    public readonly ParentSet parentSet;

    private int level;
    /// <summary>
    /// Kept so the exact objects that were added can be removed on the next level change.
    /// </summary>
    private Stat[] appliedStats = new Stat[0];

    public event Action OnUpdated;

    public Artifact(ArtifactData data, ParentSet parentSet)
    {
        this.data = data;
        this.parentSet = parentSet;
    }

    public BigNumber RelicsSpent { get; set; }
    public int Level { get { return level; } }
    public int MaxLevel { get { return data.maxLevel; } }
    /// <summary>
    /// A MaxLevel of zero or less means the level has no cap.
    /// </summary>
    public bool IsLevelMaxed { get { return MaxLevel > 0 && level >= MaxLevel; } }
    public float CostFactorX { get { return data.costFactorX; } }
    public float CostFactorY { get { return data.costFactorY; } }
    public string Name { get { return Language.Get(data.nameKey, "Game"); } }
    public string Description { get { return Language.Get(data.descriptionKey, "Game"); } }
    public tk2dSpriteData Icon { get { return ArtifactManager.Instance.GetSpriteData(data.iconSpriteName); } }

    // Sets the level and swaps the stats it gives
    public void SetLevel(int newLevel)
    {
        // With a cap of 5, SetLevel(7) stores 5; with no cap, the value is kept as given.
        level = MaxLevel > 0 ? Mathf.Min(newLevel, MaxLevel) : newLevel;

        foreach (Stat stat in appliedStats)
            GlobalStatSystem.Instance.RemoveStat(stat);
        appliedStats = level > 0 ? CalculateStats(level, false) : new Stat[0];
        foreach (Stat stat in appliedStats)
            GlobalStatSystem.Instance.AddStat(stat);

        if (OnUpdated != null)
            OnUpdated();
    }

    // isWithDamageBoost: the damage stat as the player gets it, raised by the artifact damage bonus
    public Stat[] GetStats(bool isWithDamageBoost)
    {
        return CalculateStats(level, isWithDamageBoost);
    }

    public Stat[] GetNextLevelStats(bool isWithDamageBoost)
    {
        return CalculateStats(level + 1, isWithDamageBoost);
    }

    private Stat[] CalculateStats(int forLevel, bool isWithDamageBoost)
    {
        // Linear in level: with 10 per level, level 3 gives 30. With a 50% artifact damage
        // increase, the boosted value is floor(30 * 1.5) = 45.
        int damage = data.damagePerLevel * forLevel;
        if (isWithDamageBoost)
            damage = Mathf.FloorToInt(damage * (1f + GlobalStatSystem.Instance.ArtifactDamageIncrease / 100f));

        return new[] { new Stat(data.damageStatType, damage), new Stat(data.bonusStatType, data.bonusPerLevel * forLevel) };
    }
}
