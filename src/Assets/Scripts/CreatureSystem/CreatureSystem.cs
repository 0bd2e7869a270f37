/*
 * Keeps the creature slots' derived stats current and saves the slots. A global stat change or a
 * slot lock only sets a dirty flag. On the next LateUpdate every slot is recalculated once and
 * OnCreatureSlotsRecalculated is raised, so many changes in one frame cost a single pass. The
 * unlock and stats-changed handlers instead recalculate just their slot at once. Saving nests each
 * slot's own JSON string in one object; loading hands the strings back by index and marks every
 * slot dirty.
 */
using System;
using Newtonsoft.Json;

public class CreatureSystem : ISaveGameDataHandler
{
    public CreatureSlot[] CreatureSlots { get; protected set; }
    public bool IsCreatureSlotsRequireRecalculation { get; set; }
    public int maxCreatureSlots { get; protected set; }

    // Raised once the slots flagged for recalculation have been recalculated (in LateUpdate).
    public event Action OnCreatureSlotsRecalculated;

    public CreatureSystem()
    {
        // Starts empty; subclasses fill CreatureSlots through the protected setter.
        CreatureSlots = new CreatureSlot[0];
        // Hooking these at construction requires the PollingHelper and GlobalStatSystem singletons
        // to be reachable by then.
        MonoSingleton<PollingHelper>.Instance.OnLateUpdate += LateUpdateHandler;
        MonoSingleton<GlobalStatSystem>.Instance.OnStatsChanged += GlobalStatsChangedHandler;
    }

    private void GlobalStatsChangedHandler(Stat.Type type)
    {
        // The stat type is ignored, so any global change marks every slot.
        IsCreatureSlotsRequireRecalculation = true;
    }

    private void LateUpdateHandler()
    {
        if (!IsCreatureSlotsRequireRecalculation)
            return;

        for (int i = 0; i < CreatureSlots.Length; i++)
        {
            RecalculateCreatureSlotStats(CreatureSlots[i]);
        }

        // The flag is cleared after the loop and before the event, so a handler that sets it again
        // gets another pass on the next LateUpdate.
        IsCreatureSlotsRequireRecalculation = false;

        if (OnCreatureSlotsRecalculated != null)
            OnCreatureSlotsRecalculated();
    }

    public void CreatureSlotLockedHandler()
    {
        IsCreatureSlotsRequireRecalculation = true;
    }

    protected virtual void CreatureSlotStatsChanged(CreatureSlot slot)
    {
        RecalculateCreatureSlotStats(slot);
    }

    protected virtual void CreatureSlotUnlockedHandler(CreatureSlot slot)
    {
        RecalculateCreatureSlotStats(slot);
    }

    // Crit, dodge, speed and boss damage: the creature's base, the slot's own bonuses, then the global and family ones.
    public virtual void RecalculateCreatureSlotStats(CreatureSlot slot)
    {
        GlobalStatSystem stats = MonoSingleton<GlobalStatSystem>.Instance;
        CreatureData data = slot.CreatureData;
        Creature.Family family = data.family;

        // Crit chance is a plain integer sum with no clamp. For example, a crab with base 10, slot
        // bonus 5, global 3 and crab bonus 2 ends at 20.
        slot.FinalCriticalChance = data.criticalChance + slot.GetStatAmount(Stat.Type.AllCreatureCriticalChanceIncrease) + stats.AllCreatureCriticalChanceIncrease
            + ByFamily(family, stats.AllKrillCriticalChanceIncrease, stats.AllCrabCriticalChanceIncrease, stats.AllLobsterCriticalChanceIncrease);
        slot.FinalCriticalDamage = data.criticalDamage + slot.GetStatAmount(Stat.Type.AllCreatureCriticalDamageIncrease) + stats.AllCreatureCriticalDamageIncrease
            + ByFamily(family, stats.AllKrillCriticalDamageIncrease, stats.AllCrabCriticalDamageIncrease, stats.AllLobsterCriticalDamageIncrease);
        slot.FinalDodgeChance = data.dodgeChance + slot.GetStatAmount(Stat.Type.AllCreatureDodgeChanceIncrease) + stats.AllCreatureDodgeChanceIncrease
            + ByFamily(family, stats.AllKrillDodgeChanceIncrease, stats.AllCrabDodgeChanceIncrease, stats.AllLobsterDodgeChanceIncrease);
        int speedIncrease = slot.GetStatAmount(Stat.Type.AllCreatureSpeedIncrease) + stats.AllCreatureSpeedIncrease
            + ByFamily(family, stats.AllKrillSpeedIncrease, stats.AllCrabSpeedIncrease, stats.AllLobsterSpeedIncrease);
        // Speed bonuses are percentages of the base: 350 with +20 gives 350 × 1.2 = 420. The float
        // division keeps small bonuses such as 5 from rounding to zero.
        slot.FinalSpeed = data.speed * (1f + speedIncrease / 100f);
        // Boss damage has no base value in CreatureData; it is only the slot and global bonuses.
        slot.FinalDamageVsBoss = slot.GetStatAmount(Stat.Type.AllCreatureDamageVsBoss) + stats.AllCreatureDamageVsBoss;
    }

    protected static int ByFamily(Creature.Family family, int krill, int crab, int lobster)
    {
        switch (family)
        {
            case Creature.Family.Krill:
                return krill;
            case Creature.Family.Crab:
                return crab;
            // Every family other than Krill or Crab falls to the lobster value.
            default:
                return lobster;
        }
    }

    public virtual string GetSaveGameData()
    {
        CreatureSystemSaveData saveData = new CreatureSystemSaveData();
        saveData.Slots = new string[CreatureSlots.Length];
        for (int i = 0; i < CreatureSlots.Length; i++)
        {
            // Entries keep slot order, which LoadSaveGameData relies on to match them back.
            saveData.Slots[i] = CreatureSlots[i].GetSaveData();
        }

        return JsonConvert.SerializeObject(saveData);
    }

    public virtual void LoadSaveGameData(int versionNumber, string dataString)
    {
        CreatureSystemSaveData saveData = JsonConvert.DeserializeObject<CreatureSystemSaveData>(dataString);
        // Null data, or data without Slots, leaves the slots and the dirty flag untouched.
        if (saveData == null || saveData.Slots == null)
            return;

        // Saved entries are matched by index up to the shorter length: extra saved entries are
        // ignored, and extra slots keep their current state.
        for (int i = 0; i < CreatureSlots.Length && i < saveData.Slots.Length; i++)
        {
            CreatureSlots[i].LoadSaveData(saveData.Slots[i]);
        }

        // Recalculation waits for the next LateUpdate instead of running here.
        IsCreatureSlotsRequireRecalculation = true;
    }
}
