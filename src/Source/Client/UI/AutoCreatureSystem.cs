/*
 * Owns a private CreatureSystem subclass with one AutoCreatureSlot per entry of
 * CreatureSettings.AutoCreatures, and that inner system is what gets registered with
 * SaveGameSystem. Each slot's stat recalculation sets its damage and DPS. When the inner system
 * reports its slots recalculated, RecalculateTotalDPS sums the unlocked slots and raises
 * OnTotalAutoCreatureDPSRecalculated. init must run before CreatureSlots or GetCreatureSlot are
 * used, because queens is created there.
 */
using System;

// The queens. Saved under "AutoCreature" ("Queen" is PlayerCreatureSystem's key).
public class AutoCreatureSystem : MonoSingleton<AutoCreatureSystem>
{
    private class QueenCreatureSystem : CreatureSystem
    {
        public QueenCreatureSystem()
        {
            AutoCreatureSlot.Setting[] settings = CreatureSettings.Instance.AutoCreatures;
            maxCreatureSlots = settings.Length;
            CreatureSlots = new AutoCreatureSlot[maxCreatureSlots];
            for (int i = 0; i < maxCreatureSlots; i++)
            {
                CreatureSlots[i] = new AutoCreatureSlot(settings[i]);
                CreatureSlots[i].OnUnlocked += CreatureSlotUnlockedHandler;
                CreatureSlots[i].OnLocked += CreatureSlotLockedHandler;
                CreatureSlots[i].OnStatsChanged += CreatureSlotStatsChanged;
            }

            IsCreatureSlotsRequireRecalculation = true;
        }

        public override void RecalculateCreatureSlotStats(CreatureSlot slot)
        {
            base.RecalculateCreatureSlotStats(slot);

            AutoCreatureSlot autoSlot = (AutoCreatureSlot)slot;
            // A level-0 queen deals no damage; otherwise the damage comes from FormulaCalculations
            // at the slot's level, and DPS is set equal to that damage.
            autoSlot.FinalDamage = slot.Level > 0 ? FormulaCalculations.CalculateCreatureDamage(slot, slot.Level, true) : BigNumber.ZERO;
            autoSlot.FinalDPS = autoSlot.FinalDamage;
            IsCreatureSlotsRequireRecalculation = true;

            slot.TriggerStatsRecalculated();
        }
    }

    private QueenCreatureSystem queens;

    public BigNumber TotalAutoCreatureDPS { get; private set; }

    public event Action OnTotalAutoCreatureDPSRecalculated;

    protected override void init()
    {
        if (isInit)
            return;

        base.init();

        TotalAutoCreatureDPS = BigNumber.ZERO;
        queens = new QueenCreatureSystem();
        queens.OnCreatureSlotsRecalculated += RecalculateTotalDPS;
        SaveGameSystem.Instance.RegisterSaveGameData("AutoCreature", queens);
    }

    public CreatureSlot[] CreatureSlots
    {
        get { return queens.CreatureSlots; }
    }

    public AutoCreatureSlot GetCreatureSlot(int index)
    {
        // The cast holds because the constructor fills every slot with an AutoCreatureSlot; an
        // index outside the settings count throws.
        return (AutoCreatureSlot)queens.CreatureSlots[index];
    }

    public void LearnNextSkill(AutoCreatureSlot ownerSlot)
    {
        ownerSlot.LearnNextSkill();
    }

    private void RecalculateTotalDPS()
    {
        BigNumber total = BigNumber.ZERO;
        for (int i = 0; i < CreatureSlots.Length; i++)
        {
            // Locked queens are left out, whatever FinalDPS they hold.
            if (!CreatureSlots[i].IsLocked)
                total += GetCreatureSlot(i).FinalDPS;
        }

        TotalAutoCreatureDPS = total;

        if (OnTotalAutoCreatureDPSRecalculated != null)
            OnTotalAutoCreatureDPSRecalculated();
    }

    public void PrestigeReset()
    {
        for (int i = 0; i < CreatureSlots.Length; i++)
        {
            CreatureSlots[i].ResetSlot();
        }

        // The total DPS is not summed here; it follows once the inner system raises
        // OnCreatureSlotsRecalculated.
        queens.IsCreatureSlotsRequireRecalculation = true;
    }
}
