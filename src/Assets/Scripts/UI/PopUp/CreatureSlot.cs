/*
 * Base state for a creature slot: level, lock flag, the slot's own stat list, and the final combat
 * values that other code writes in. Changes go out through events. Upgrade, AddStat, RemoveStat,
 * ResetSlot and LoadSaveData raise OnStatsChanged, while Unlock and Lock raise their events only
 * when the flag actually flips. The base save data holds the level alone.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

public class CreatureSlot
{
    /// <summary>
    /// Stats owned by this slot only, as opposed to the global stats; GetStatAmount sums over them.
    /// </summary>
    private List<Stat> stats = new List<Stat>();

    public virtual CreatureData CreatureData { get; protected set; }
    public UpgradeSystem.CreatureUpgradeType CreatureType { get; set; }
    public PlayerCreatureSlotBaseSetting BaseSetting { get; set; }
    public int Level { get; protected set; }
    public bool IsLocked { get; protected set; }

    public BigNumber FinalDamage { get; set; }
    public int FinalCriticalChance { get; set; }
    public int FinalCriticalDamage { get; set; }
    public int FinalDodgeChance { get; set; }
    public float FinalSpeed { get; set; }
    public int FinalDamageVsBoss { get; set; }

    public event Action<CreatureSlot> OnUnlocked;
    public event Action OnLocked;
    public event Action<CreatureSlot> OnStatsChanged;
    public event Action<CreatureSlot> OnStatsRecalculated;
    public event Action<CreatureSlot> OnCreatureChanged;

    /// <summary>
    /// A new slot starts locked at level 0 with zero damage.
    /// </summary>
    public CreatureSlot()
    {
        IsLocked = true;
        FinalDamage = BigNumber.ZERO;
    }

    public virtual string CreaturePrefabName
    {
        get { return CreatureData.prefabPath; }
    }

    public Creature.Family CreatureFamily
    {
        get { return CreatureData.family; }
    }

    public string CreatureName
    {
        get { return Evmevan.Language.Get(CreatureData.NameKey, "Game"); }
    }

    public tk2dSpriteData CreatureThumbnailSprite
    {
        get { return CreatureSettings.Instance.GetSprite(CreatureData.thumbnailSpriteName); }
    }

    // The slot's own bonuses in percent (evolutions and the like).
    public int DamageIncrease
    {
        get { return GetStatAmount(Stat.Type.AllCreatureDamageIncrease); }
    }

    public void Unlock()
    {
        if (!IsLocked)
            return;

        IsLocked = false;
        if (OnUnlocked != null)
            OnUnlocked(this);
    }

    public void Lock()
    {
        if (IsLocked)
            return;

        IsLocked = true;
        if (OnLocked != null)
            OnLocked();
    }

    /// <summary>
    /// Raises the level by any amount, including a negative one, and notifies once for the whole
    /// change.
    /// </summary>
    public virtual void Upgrade(int upgradeLevels)
    {
        Level += upgradeLevels;
        TriggerStatsChanged();
    }

    public void AddStat(Stat stat)
    {
        stats.Add(stat);
        TriggerStatsChanged();
    }

    public void RemoveStat(Stat stat)
    {
        // The event fires only when the stat was present, so removing a missing stat causes no
        // refresh.
        if (stats.Remove(stat))
            TriggerStatsChanged();
    }

    public int GetStatAmount(Stat.Type type)
    {
        // The total is 0 when no stat of the type exists.
        int amount = 0;
        foreach (Stat stat in stats)
        {
            if (stat.type == type)
                amount += stat.amount;
        }

        return amount;
    }

    // Back to a new slot's state: level 0, locked, no bonuses.
    public virtual void ResetSlot()
    {
        stats.Clear();
        Level = 0;
        // Lock raises OnLocked only if the slot was unlocked.
        Lock();
        TriggerStatsChanged();
    }

    public void TriggerStatsChanged()
    {
        if (OnStatsChanged != null)
            OnStatsChanged(this);
    }

    public void TriggerStatsRecalculated()
    {
        if (OnStatsRecalculated != null)
            OnStatsRecalculated(this);
    }

    public void TriggerCreatureChanged()
    {
        if (OnCreatureChanged != null)
            OnCreatureChanged(this);
    }

    public virtual string GetSaveData()
    {
        return JsonConvert.SerializeObject(new CreatureSlotSaveData { Lvl = Level });
    }

    public virtual void LoadSaveData(string data)
    {
        // Only the level is restored; the lock state and stats are left unchanged.
        Level = JsonConvert.DeserializeObject<CreatureSlotSaveData>(data).Lvl;
        TriggerStatsChanged();
    }
}
