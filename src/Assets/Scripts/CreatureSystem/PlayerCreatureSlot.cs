/*
 * A player crab slot whose creature can evolve. EvolutionSelections holds, for each tier reached,
 * the index of the chosen option in BaseSetting.evolutionTiers. The current evolution, the next
 * tier and the evolve check are all derived from that list. Saving writes the level and the
 * selections. Loading replays each selection's bonuses, then unlocks and signals a stats change.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;

public class PlayerCreatureSlot : CreatureSlot
{
    public List<int> EvolutionSelections { get; private set; }

    public PlayerCreatureSlot()
    {
        EvolutionSelections = new List<int>();
    }

    // The prefab the slot's pool is made from.
    public GameObject Creature
    {
        get { return CreatureData.creature.gameObject; }
    }

    public EvolutionData CurrentEvolutionData
    {
        get
        {
            EvolutionData[] evolutions = GetSelectedEvolutionData();
            // The latest selection is the current evolution; with no selections the result is
            // null.
            return evolutions.Length > 0 ? evolutions[evolutions.Length - 1] : null;
        }
    }

    public NextEvolutionTierData NextEvolutionTierData
    {
        get
        {
            NextEvolutionTierData[] tiers = BaseSetting.evolutionTiers;
            // The number of selections is the index of the next tier. With one tier and one
            // selection the result is null.
            return EvolutionSelections.Count < tiers.Length ? tiers[EvolutionSelections.Count] : null;
        }
    }

    public bool IsEvolveRequirementMet
    {
        // With a requirement of 50, level 49 fails and level 50 passes, but only while the slot is
        // unlocked.
        get { return !IsLocked && NextEvolutionTierData != null && Level >= NextEvolutionTierData.levelRequirement; }
    }

    // The other crab families join when the crabs reach their level.
    public override void Upgrade(int upgradeLevels)
    {
        base.Upgrade(upgradeLevels);

        // An unlockLevel of 0 never unlocks here; a slot with unlockLevel 25 unlocks on the
        // upgrade that takes its own Level to 25 or more.
        if (IsLocked && BaseSetting.unlockLevel > 0 && Level >= BaseSetting.unlockLevel)
            Unlock();
    }

    public void ChangeCreatureData(CreatureData newCreatureData)
    {
        CreatureData = newCreatureData;
    }

    public EvolutionData[] GetSelectedEvolutionData()
    {
        EvolutionData[] evolutions = new EvolutionData[EvolutionSelections.Count];
        for (int i = 0; i < evolutions.Length; i++)
        {
            // Selection i indexes tier i's choices, so a saved index outside that tier's choices
            // throws; saved selections must fit the current settings.
            evolutions[i] = BaseSetting.evolutionTiers[i].evolutionChoices[EvolutionSelections[i]];
        }

        return evolutions;
    }

    public override string GetSaveData()
    {
        return JsonConvert.SerializeObject(new PlayerCreatureSlotSaveData { Lvl = Level, Evols = EvolutionSelections });
    }

    // Evolutions come back with their bonuses; PlayerCreatureSystem swaps the creature afterwards.
    public override void LoadSaveData(string data)
    {
        PlayerCreatureSlotSaveData saveData = JsonConvert.DeserializeObject<PlayerCreatureSlotSaveData>(data);
        Level = saveData.Lvl;
        // A save without the list gives an empty one, meaning no evolutions.
        EvolutionSelections = saveData.Evols ?? new List<int>();
        foreach (EvolutionData evolution in GetSelectedEvolutionData())
        {
            foreach (Stat stat in evolution.statBonus)
            {
                AddStat(stat);
            }

            // Each replayed evolution adds a new global stat and its gilded stats, using the gild
            // level recorded in EvolutionManager for that creature.
            MonoSingleton<GlobalStatSystem>.Instance.AddStat(new Stat { type = Stat.Type.AllPlayerCreatureBonusFromAutoDamage, amount = evolution.dpsToDamageIncrease });
            PlayerCreatureSystem.Instance.AddGildedStats(MonoSingleton<EvolutionManager>.Instance.GetEvolutionCreatureInfo(evolution.creatureData.shortKey).gildLevel);
        }

        // With unlockLevel 0 this always holds, and any prestige unlocks every family regardless
        // of level.
        if (Level >= BaseSetting.unlockLevel || PlayerSystem.Instance.PrestigeCount > 0)
            Unlock();

        // Raised once, after all bonuses are added, rather than once per stat.
        TriggerStatsChanged();
    }
}
