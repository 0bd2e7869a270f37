/*
 * Keeps the player's crystal counts and turns them into global stats. Slots are laid out type by
 * type: with crystalsPerType 3, Amethyst uses indices 0–2, Emerald 3–5 and Garnet 6–8. Each
 * acquisition adds to one slot, records the crystal in a list of new arrivals, and rebuilds every
 * crystal stat in GlobalStatSystem. The manager registers under "Crystal" for saving; a load
 * writes the counts and flags back, then rebuilds the stats.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class CrystalManager : MonoSingleton<CrystalManager>, ISaveGameDataHandler
{
    public enum CrystalType
    {
        Amethyst,
        Emerald,
        Garnet,
    }

    /// <summary>
    /// Sets both the size of the slot array and the way it is sliced by type. Saved indices outside
    /// the resulting range are dropped on load.
    /// </summary>
    public int crystalsPerType = 3;
    /// <summary>
    /// For example, four emeralds across the Emerald slots give 4 * 10 = 40 bonus damage.
    /// </summary>
    public int bonusDamagePerCrystal = 10;
    /// <summary>
    /// A type's set count is the lowest count among its slots.
    /// </summary>
    public int setDamageMultiplierPerSet = 2;
    /// <summary>
    /// A full set is counted by the lowest count across all slots.
    /// </summary>
    public int fullSetDamageMultiplierPerSet = 3;

    CrystalData[] crystals;
    /// <summary>
    /// Holds the incoming CrystalData objects, not the slots, until ResetNewAcquiredCrystals clears
    /// it.
    /// </summary>
    List<CrystalData> newAcquiredCrystals = new List<CrystalData>();
    /// <summary>
    /// Records the stats currently added to GlobalStatSystem, so UpdateStats can remove exactly
    /// those.
    /// </summary>
    List<Stat> appliedStats = new List<Stat>();

    public event Action<CrystalData> OnCrystalAcquired;

    public int TotalCrystalCount
    {
        get
        {
            int total = 0;
            foreach (CrystalData crystal in crystals)
            {
                total += crystal.crystalCount;
            }
            return total;
        }
    }

    protected override void init()
    {
        if (isInit)
        {
            return;
        }
        base.init();

        int typeCount = Enum.GetValues(typeof(CrystalType)).Length;
        crystals = new CrystalData[typeCount * crystalsPerType];
        for (int i = 0; i < crystals.Length; i++)
        {
            crystals[i] = new CrystalData { crystalIndex = i, crystalCount = 0 };
        }
        SaveGameSystem.Instance.RegisterSaveGameData("Crystal", this);
    }

    /// <summary>
    /// crystalIndex must be within the slot array. Both the slot and the incoming object are
    /// flagged as new, and listeners receive the slot, not the incoming object.
    /// </summary>
    public void AcquireCrystal(CrystalData crystalData)
    {
        CrystalData crystal = crystals[crystalData.crystalIndex];
        crystal.crystalCount = crystal.crystalCount + crystalData.crystalCount;
        crystal.isNewCrystal = true;
        crystalData.isNewCrystal = true;
        newAcquiredCrystals.Add(crystalData);
        UpdateStats();

        if (OnCrystalAcquired != null)
        {
            OnCrystalAcquired(crystal);
        }
    }

    /// <summary>
    /// Each crystal in the pack triggers its own stat rebuild and its own event.
    /// </summary>
    public void AcquireCrystal(CrystalData[] pack)
    {
        foreach (CrystalData crystalData in pack)
        {
            AcquireCrystal(crystalData);
        }
    }

    public int GetCrystalBonusDamageStatAmount(CrystalType crystalType)
    {
        int count = 0;
        foreach (CrystalData crystal in GetCrystalDataByType(crystalType))
        {
            count += crystal.crystalCount;
        }
        return count * bonusDamagePerCrystal;
    }

    public CrystalData[] GetCrystalDataByType(CrystalType crystalType)
    {
        CrystalData[] result = new CrystalData[crystalsPerType];
        // Garnet, value 2, starts copying at index 2 * 3 = 6. The returned array holds references
        // to the slots themselves.
        Array.Copy(crystals, (int)crystalType * crystalsPerType, result, 0, crystalsPerType);
        return result;
    }

    public int GetCrystalFullSetCount()
    {
        // Example: Amethyst 2, 3, 2, Emerald 1, 4, 4 and Garnet 2, 2, 2 give one full set, which
        // makes a multiplier of 3.
        return GetMinCount(crystals);
    }

    public int GetCrystalFullSetDamageMultiplier(int fullSetCount = -1)
    {
        // A negative argument, the default, means the full-set count is computed here.
        if (fullSetCount < 0)
        {
            fullSetCount = GetCrystalFullSetCount();
        }
        return fullSetCount * fullSetDamageMultiplierPerSet;
    }

    public int GetCrystalSetCount(CrystalType crystalType)
    {
        return GetMinCount(GetCrystalDataByType(crystalType));
    }

    public int GetCrystalSetDamageMultiplier(CrystalType crystalType)
    {
        return GetCrystalSetDamageMultiplier(GetCrystalSetCount(crystalType));
    }

    public int GetCrystalSetDamageMultiplier(int setCount)
    {
        return setCount * setDamageMultiplierPerSet;
    }

    // One fresh crystal (count 1) of each kind the player owns the fewest of.
    public CrystalData[] GetMinCrystals()
    {
        // Ties each add a crystal, so when every count is zero, all nine slots are returned.
        int min = GetMinCount(crystals);
        List<CrystalData> result = new List<CrystalData>();
        foreach (CrystalData crystal in crystals)
        {
            if (crystal.crystalCount == min)
            {
                result.Add(new CrystalData { crystalIndex = crystal.crystalIndex, crystalCount = 1 });
            }
        }
        return result.ToArray();
    }

    public List<CrystalData> GetNewAcquiredCrystals()
    {
        // Returned as a copy, so the caller keeps it after ResetNewAcquiredCrystals.
        return new List<CrystalData>(newAcquiredCrystals);
    }

    public CrystalData GetRandomNewCrystal()
    {
        // Picks any slot uniformly; the crystal counts toward nothing until it is passed to
        // AcquireCrystal.
        return new CrystalData { crystalIndex = UnityEngine.Random.Range(0, crystals.Length), crystalCount = 1 };
    }

    public void ResetNewAcquiredCrystals()
    {
        newAcquiredCrystals.Clear();
    }

    public void UnsetAllNewCrystals()
    {
        foreach (CrystalData crystal in crystals)
        {
            crystal.isNewCrystal = false;
        }
    }

    int GetMinCount(CrystalData[] list)
    {
        // An empty list returns int.MaxValue.
        int min = int.MaxValue;
        foreach (CrystalData crystal in list)
        {
            min = Math.Min(min, crystal.crystalCount);
        }
        return min;
    }

    void UpdateStats()
    {
        // Every previous crystal stat is removed before fresh ones are added, so the totals are
        // never counted twice.
        foreach (Stat stat in appliedStats)
        {
            GlobalStatSystem.Instance.RemoveStat(stat);
        }
        appliedStats.Clear();

        // Amethyst feeds the krill stats, Emerald the crab stats and Garnet the lobster stats.
        AddStats(CrystalType.Amethyst, Stat.Type.AllKrillCrystalBonusDamageIncrease, Stat.Type.AllKrillCrystalSetDamageMultiplierIncrease);
        AddStats(CrystalType.Emerald, Stat.Type.AllCrabCrystalBonusDamageIncrease, Stat.Type.AllCrabCrystalSetDamageMultiplierIncrease);
        AddStats(CrystalType.Garnet, Stat.Type.AllLobsterCrystalBonusDamageIncrease, Stat.Type.AllLobsterCrystalSetDamageMultiplierIncrease);
        AddStat(Stat.Type.AllCreatureCrystalFullSetDamageMultiplierIncrease, GetCrystalFullSetDamageMultiplier());
    }

    void AddStats(CrystalType crystalType, Stat.Type bonusType, Stat.Type setType)
    {
        AddStat(bonusType, GetCrystalBonusDamageStatAmount(crystalType));
        AddStat(setType, GetCrystalSetDamageMultiplier(crystalType));
    }

    void AddStat(Stat.Type type, int amount)
    {
        // Amounts of zero or less add no stat and are not tracked.
        if (amount > 0)
        {
            Stat stat = new Stat { type = type, amount = amount };
            appliedStats.Add(stat);
            GlobalStatSystem.Instance.AddStat(stat);
        }
    }

    public string GetSaveGameData()
    {
        CrystalManagerSaveData saveData = new CrystalManagerSaveData { Crystals = new Dictionary<int, CrystalSaveData>() };
        foreach (CrystalData crystal in crystals)
        {
            // Each slot is saved keyed by its index.
            saveData.Crystals[crystal.crystalIndex] = new CrystalSaveData { Count = crystal.crystalCount, New = crystal.isNewCrystal };
        }
        return JsonConvert.SerializeObject(saveData);
    }

    public void LoadSaveGameData(int versionNumber, string dataString)
    {
        CrystalManagerSaveData saveData = JsonConvert.DeserializeObject<CrystalManagerSaveData>(dataString);
        if (saveData.Crystals != null)
        {
            foreach (KeyValuePair<int, CrystalSaveData> pair in saveData.Crystals)
            {
                // Slots missing from the save keep their current values, and keys outside the slot
                // array are skipped.
                if (pair.Key >= 0 && pair.Key < crystals.Length)
                {
                    crystals[pair.Key].crystalCount = pair.Value.Count;
                    crystals[pair.Key].isNewCrystal = pair.Value.New;
                }
            }
        }
        UpdateStats();
    }
}
