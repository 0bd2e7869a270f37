/*
 * Manages the player's creature slots and a matching shadow slot for each, as a singleton that is
 * created on first access and registered with the save system under "Queen". Resetting builds both
 * slot arrays from CreatureSettings, gives each player slot an object pool of its creature prefab,
 * subscribes to slot events, levels every slot once and unlocks the first slot, or all of them
 * after a prestige. Unlock handlers fill the lists and weight array that random spawning draws
 * from. Evolving or loading swaps a slot's creature and pool, and recalculation computes per-slot
 * damage and averages over unlocked slots, then raises events.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class PlayerCreatureSystem : CreatureSystem
{
    /// <summary>
    /// Starting object count for each creature pool built in ChangeCreature; the pools use
    /// AutoGrow.
    /// </summary>
    private const int CREATURE_POOL_INITIAL_SIZE = 20;

    /// <summary>
    /// Player slots in unlock order; position i here pairs with creatureSlotWeights[i] for weighted
    /// spawning.
    /// </summary>
    private List<CreatureSlot> UnlockedCreatureSlotsList;
    private List<ShadowCreatureSlot> UnlockedShadowCreatureSlotsList;
    /// <summary>
    /// Spawn weights written by CreatureSlotUnlockedHandler at the unlocked slot's list position;
    /// GetRandomShadowCreature also reads these by position against the shadow list.
    /// </summary>
    private int[] creatureSlotWeights = new int[3];

    private static PlayerCreatureSystem instance;
    public static PlayerCreatureSystem Instance
    {
        get
        {
            // Every read goes through Init, so the first access builds and registers the instance.
            Init();

            return instance;
        }
    }

    public ShadowCreatureSlot[] ShadowCreatureSlots { get; protected set; }

    public BigNumber AverageDamage { get; protected set; }
    public int AverageCriticalChance { get; protected set; }
    public int AverageCriticalDamage { get; protected set; }
    public int AverageDodgeChance { get; protected set; }
    public float AverageSpeed { get; protected set; }
    public int AverageDamageVsBoss { get; protected set; }

    public event Action<CreatureSlot> OnCreatureSlotStatsChanged;
    public event Action<CreatureSlot> OnCreatureSlotStatsRecalculated;
    public event Action OnCreatureLevelUpgraded;
    public event Action OnAverageStatsRecalculated;
    public event Action<int> OnPlayerCrabUpgraded;

    public PlayerCreatureSystem()
    {
        AverageDamage = new BigNumber();
    }

    /// <summary>
    /// Only clears the reference; the next Instance read builds a fresh system and registers it
    /// again.
    /// </summary>
    public static void DestroyInstance()
    {
        instance = null;
    }

    public static void Init()
    {
        if (instance == null)
        {
            instance = new PlayerCreatureSystem();
            // Slots are built before registering, so the save system receives an instance that
            // already has slots.
            instance.ResetCreatureSlots();

            SaveGameSystem.Instance.RegisterSaveGameData("Queen", instance);
        }
    }

    /// <summary>
    /// A null slot is ignored. If the new creature has the same name as the current one, the slot
    /// keeps its data and pool and no change event fires; otherwise the old pool is destroyed under
    /// the slot's prefab name before ChangeCreatureData runs.
    /// </summary>
    public void ChangeCreature(PlayerCreatureSlot slot, CreatureData newCreatureData, bool isAsync = false)
    {
        if (slot == null)
            return;

        if (slot.CreatureData != null)
        {
            if (slot.CreatureData.creature.name == newCreatureData.creature.name)
            {
                // Different but of same type, don't regenerate the pool.
                return;
            }
            else
            {
                MonoSingleton<ObjectPoolManager>.Instance.DestroyPool(slot.CreaturePrefabName);
            }
        }

        slot.ChangeCreatureData(newCreatureData);

        // The callback stamps each pooled object with its origin slot, so spawned creatures can
        // find the slot they came from.
        MonoSingleton<ObjectPoolManager>.Instance.CreatePool(slot.CreaturePrefabName, slot.Creature, MonoSingleton<GameManager>.Instance.creaturesContainer, CREATURE_POOL_INITIAL_SIZE, ObjectPool.GrowMode.AutoGrow, true, (GameObject newCreatureObject) => 
        {
            newCreatureObject.GetComponent<Creature>().OriginCreatureSlot = slot;
        }, isAsync, true);

        slot.TriggerCreatureChanged();
    }

    /// <summary>
    /// Returns silently when there is no next tier or evolutionIndex is past the last choice. The
    /// choice is recorded on the slot and with EvolutionManager, the creature is swapped with an
    /// async pool build, then slot stat bonuses, a global damage stat and gild stats are added, and
    /// recalculation is flagged.
    /// </summary>
    public void Evolve(PlayerCreatureSlot slot, int evolutionIndex)
    {
        if (slot.NextEvolutionTierData == null)
            return;

        if (slot.NextEvolutionTierData.evolutionChoices.Length <= evolutionIndex)
            return;

        EvolutionData newEvolution = slot.NextEvolutionTierData.evolutionChoices[evolutionIndex];
        slot.EvolutionSelections.Add(evolutionIndex);

        // Position of this slot in CreatureSlots, or -1 if it is not there.
        int slotIndex = Array.IndexOf(CreatureSlots, slot);
        MonoSingleton<EvolutionManager>.Instance.RecordEvolution(slotIndex, newEvolution);

        ChangeCreature(slot, newEvolution.creatureData, true);

        foreach (Stat stat in newEvolution.statBonus)
        {
            slot.AddStat(stat);
        }

        Stat allCreatureBonus = new Stat(Stat.Type.AllPlayerCreatureBonusFromAutoDamage, newEvolution.dpsToDamageIncrease);
        MonoSingleton<GlobalStatSystem>.Instance.AddStat(allCreatureBonus);

        int gildLevel = MonoSingleton<EvolutionManager>.Instance.GetEvolutionCreatureInfo(newEvolution.creatureData.shortKey).gildLevel;
        AddGildedStats(gildLevel);

        IsCreatureSlotsRequireRecalculation = true;
    }

    /// <summary>
    /// Upgrades every slot by the same count, then raises the upgrade event with that count before
    /// the parameterless event.
    /// </summary>
    public void UpgradeAllCreatures(int upgradeLevels)
    {
        for (int i = 0; i < CreatureSlots.Length; i++)
        {
            CreatureSlots[i].Upgrade(upgradeLevels);
        }

        if (OnPlayerCrabUpgraded != null)
            OnPlayerCrabUpgraded(upgradeLevels);

        if (OnCreatureLevelUpgraded != null)
            OnCreatureLevelUpgraded();
    }

    /// <summary>
    /// Unsubscribes from the current slots and destroys their pools immediately, then rebuilds both
    /// arrays with one player slot and one shadow slot for each entry in
    /// CreatureSettings.PlayerCreatures.
    /// </summary>
    public void ResetCreatureSlots()
    {
        for (int i = 0; i < CreatureSlots.Length; i++)
        {
            CreatureSlots[i].OnUnlocked -= CreatureSlotUnlockedHandler;
            CreatureSlots[i].OnLocked -= CreatureSlotLockedHandler;
            CreatureSlots[i].OnStatsChanged -= CreatureSlotStatsChanged;

            ShadowCreatureSlots[i].OnUnlocked -= ShadowCreatureSlotUnlockedHandler;

            if (CreatureSlots[i] != null && CreatureSlots[i].CreatureData != null)
                MonoSingleton<ObjectPoolManager>.Instance.DestroyPoolImmediate(CreatureSlots[i].CreaturePrefabName);

            if (ShadowCreatureSlots[i] != null && ShadowCreatureSlots[i].CreatureData != null)
                MonoSingleton<ObjectPoolManager>.Instance.DestroyPoolImmediate(ShadowCreatureSlots[i].CreaturePrefabName);
        }

        UnlockedCreatureSlotsList = new List<CreatureSlot>(3);
        creatureSlotWeights = new int[3];
        UnlockedShadowCreatureSlotsList = new List<ShadowCreatureSlot>(3);

        CreatureSettings creatureSettings = CreatureSettings.Instance;
        PlayerCreatureSlotBaseSetting[] playerCreatures = creatureSettings.PlayerCreatures;

        maxCreatureSlots = playerCreatures.Length;
        CreatureSlots = new PlayerCreatureSlot[maxCreatureSlots];
        ShadowCreatureSlots = new ShadowCreatureSlot[maxCreatureSlots];

        for (int i = 0; i < maxCreatureSlots; i++)
        {
            CreatureSlots[i] = new PlayerCreatureSlot();

            CreatureSlots[i].BaseSetting = playerCreatures[i];
            CreatureSlots[i].CreatureType = UpgradeSystem.CreatureUpgradeType.PlayerCreature;
            // The slot is new, so CreatureData is still null: no pool is destroyed, and the pool
            // is built synchronously because isAsync defaults to false.
            ChangeCreature((PlayerCreatureSlot)CreatureSlots[i], playerCreatures[i].creatureData);
            CreatureSlots[i].OnUnlocked += CreatureSlotUnlockedHandler;
            CreatureSlots[i].OnLocked += CreatureSlotLockedHandler;
            CreatureSlots[i].OnStatsChanged += CreatureSlotStatsChanged;

            ShadowCreatureSlots[i] = new ShadowCreatureSlot();
            ShadowCreatureSlots[i].CreatureType = UpgradeSystem.CreatureUpgradeType.PlayerCreature;
            // Each shadow slot is tied to the player slot at the same index.
            ShadowCreatureSlots[i].AssignBaseCreatureSlot((PlayerCreatureSlot)CreatureSlots[i]);
            ShadowCreatureSlots[i].OnUnlocked += ShadowCreatureSlotUnlockedHandler;
        }

        UpgradeAllCreatures(1);

        // Unlock fires CreatureSlotUnlockedHandler, so slots enter the unlocked list in index
        // order, slot 0 first.
        CreatureSlots[0].Unlock();
        if (PlayerSystem.Instance.PrestigeCount > 0)
        {
            for (int i = 1; i < CreatureSlots.Length; i++)
            {
                CreatureSlots[i].Unlock();
            }
        }

        IsCreatureSlotsRequireRecalculation = true;
    }

    public GameObject GetRandomCreature()
    {
        // Weights are matched by list position: if A with weight 5 unlocks before B with weight 3,
        // the weights start [5, 3].
        CreatureSlot creatureSlot = RandomEx.WeightedChoice(UnlockedCreatureSlotsList, creatureSlotWeights);
        return GetCreature(creatureSlot);
    }

    public GameObject GetCreature(CreatureSlot slot)
    {
        return MonoSingleton<ObjectPoolManager>.Instance.RequestObject(slot.CreaturePrefabName);
    }

    public GameObject GetRandomShadowCreature()
    {
        ShadowCreatureSlot shadowCreatureSlot = RandomEx.WeightedChoice(UnlockedShadowCreatureSlotsList, creatureSlotWeights);

        // Shadow objects come from the shadow slot's own CreaturePool, not from ObjectPoolManager.
        return shadowCreatureSlot.CreaturePool.RequestObject();
    }

    protected override void CreatureSlotUnlockedHandler(CreatureSlot slot)
    {
        // Base handling runs first, then the slot is appended.
        base.CreatureSlotUnlockedHandler(slot);

        UnlockedCreatureSlotsList.Add(slot);

        // The new slot's weight goes at its own list index; for example, the third unlock gives
        // Count 3 and writes index 2.
        creatureSlotWeights[UnlockedCreatureSlotsList.Count - 1] = slot.BaseSetting.spawnWeight;
    }

    protected void ShadowCreatureSlotUnlockedHandler(CreatureSlot slot)
    {
        // Only appends; shadow unlocks write no weight.
        UnlockedShadowCreatureSlotsList.Add((ShadowCreatureSlot)slot);
    }

    public override void RecalculateCreatureSlotStats(CreatureSlot slot)
    {
        base.RecalculateCreatureSlotStats(slot);

        // Slots at level 0 deal no damage; otherwise damage comes from FormulaCalculations at the
        // current level.
        if (slot.Level > 0)
        {
            slot.FinalDamage = FormulaCalculations.CalculateCreatureDamage(slot, slot.Level, true);
        }
        else
        {
            slot.FinalDamage = 0;
        }

        IsCreatureSlotsRequireRecalculation = true;

        // The slot's own event fires before the system-wide event.
        slot.TriggerStatsRecalculated();

        if (OnCreatureSlotStatsRecalculated != null)
            OnCreatureSlotStatsRecalculated(slot);
    }

    protected override void CreatureSlotStatsChanged(CreatureSlot slot)
    {
        base.CreatureSlotStatsChanged(slot);

        if (OnCreatureSlotStatsChanged != null)
            OnCreatureSlotStatsChanged(slot);
    }

    public override void LoadSaveGameData(int versionNumber, string dataString)
    {
        // After the base restores slot state, any slot with evolution selections gets its evolved
        // creature and pool. ChangeCreature does nothing if the name already matches.
        base.LoadSaveGameData(versionNumber, dataString);

        for (int i = 0; i < CreatureSlots.Length; i++)
        {
            PlayerCreatureSlot slot = (PlayerCreatureSlot)CreatureSlots[i];
            if (slot.EvolutionSelections.Count > 0)
            {
                EvolutionData evolution = slot.CurrentEvolutionData;
                ChangeCreature(slot, evolution.creatureData);
            }
        }
    }

    public BigNumber GetAverageDamage()
    {
        BigNumber totalDamage = new BigNumber();

        foreach (CreatureSlot slot in UnlockedCreatureSlotsList)
        {
            totalDamage += slot.FinalDamage;
        }

        // Sum over unlocked slots, rounded, divided by count and floored; damages 10 and 15 give
        // 25 / 2 = 12.5, floored to 12.
        return BigNumber.Floor(BigNumber.Round(totalDamage) / UnlockedCreatureSlotsList.Count);
    }

    public void RecalculateAverageStats()
    {
        AverageDamage = BigNumber.ZERO;
        AverageCriticalChance = 0;
        AverageCriticalDamage = 0;
        AverageDodgeChance = 0;
        AverageSpeed = 0;
        AverageDamageVsBoss = 0;

        for (int i = 0; i < UnlockedCreatureSlotsList.Count; i++)
        {
            AverageDamage += UnlockedCreatureSlotsList[i].FinalDamage;
            AverageCriticalChance += UnlockedCreatureSlotsList[i].FinalCriticalChance;
            AverageCriticalDamage += UnlockedCreatureSlotsList[i].FinalCriticalDamage;
            AverageDodgeChance += UnlockedCreatureSlotsList[i].FinalDodgeChance;
            AverageSpeed += UnlockedCreatureSlotsList[i].FinalSpeed;
            AverageDamageVsBoss += UnlockedCreatureSlotsList[i].FinalDamageVsBoss;
        }

        // Damage is floored, while the other averages round up. For example, critical chances 5
        // and 6 give 5.5, which becomes 6, and speeds 1.2 and 1.5 give 1.35, which becomes 2.
        AverageDamage = BigNumber.Floor(BigNumber.Round(AverageDamage) / UnlockedCreatureSlotsList.Count);
        AverageCriticalChance = Mathf.CeilToInt(AverageCriticalChance * 1f / UnlockedCreatureSlotsList.Count);
        AverageCriticalDamage = Mathf.CeilToInt(AverageCriticalDamage * 1f / UnlockedCreatureSlotsList.Count);
        AverageDodgeChance = Mathf.CeilToInt(AverageDodgeChance * 1f / UnlockedCreatureSlotsList.Count);
        AverageSpeed = Mathf.Ceil(AverageSpeed / UnlockedCreatureSlotsList.Count);
        AverageDamageVsBoss = Mathf.CeilToInt(AverageDamageVsBoss * 1f / UnlockedCreatureSlotsList.Count);

        if (OnAverageStatsRecalculated != null)
            OnAverageStatsRecalculated();
    }

    public int GetCrabUpgradeLevel()
    {
        // Returns the first slot's level; UpgradeAllCreatures keeps every slot moving by the same
        // count.
        return CreatureSlots[0].Level;
    }

    public void PrestigeReset()
    {
        // ResetCreatureSlots unlocks every slot when PlayerSystem's PrestigeCount is above zero.
        ResetCreatureSlots();
    }

    /// <summary>
    /// Searches each slot's selected evolutions for the key and stops at the first match, so the
    /// gild stat is added at most once per call even if several slots share that evolution.
    /// </summary>
    public void CheckAndAddGildedStats(string evolutionKey, int level)
    {
        for (int i = 0; i < CreatureSlots.Length; i++)
        {
            PlayerCreatureSlot slot = CreatureSlots[i] as PlayerCreatureSlot;
            EvolutionData[] evolutions = slot.GetSelectedEvolutionData();
            for (int j = 0; j < evolutions.Length; j++)
            {
                if (evolutions[j].creatureData.shortKey == evolutionKey)
                {
                    AddGildedStats(level);
                    IsCreatureSlotsRequireRecalculation = true;
                    return;
                }
            }
        }
    }

    public void AddGildedStats(int level)
    {
        // Each call adds another global stat with this level as its value.
        Stat gildedStat = new Stat(Stat.Type.EvolutionGildLevels, level);
        MonoSingleton<GlobalStatSystem>.Instance.AddStat(gildedStat);
    }
}
