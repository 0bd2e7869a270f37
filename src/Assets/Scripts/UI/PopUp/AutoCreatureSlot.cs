/*
 * Tracks one gold-bought queen slot on top of CreatureSlot: her level, how many skills she has
 * learned, whether she has evolved, and a creature pool built on first use. Skills are learned one
 * at a time in array order, and each learned skill adds its stat to the shared GlobalStatSystem.
 * RemoveSkillStats takes back the first CurrentSkillUnlock of those stats, so that count may drop
 * only after they are removed. Evolving or resetting switches CreatureData, so the pool built for
 * the old data is destroyed and rebuilt when next read. Saves hold level, skill count and evolved
 * flag; loading replays Evolve and LearnNextSkill so the global stats are added again.
 */
using System;
using Newtonsoft.Json;
using UnityEngine;

// A queen: bought and levelled with gold, learns her skills at their levels, evolves at EvolveLevel.
public class AutoCreatureSlot : CreatureSlot
{
    public enum DiggingState
    {
        Locked,
        Available,
        InProgress,
        Completed,
    }

    [Serializable]
    public class Setting
    {
        public CreatureData creatureData;
        public CreatureData evolvedCreatureData;
        public double baseCost;
        public int evolveLevel;
        public CreatureSkill[] skills = new CreatureSkill[0];
    }

    /// <summary>
    /// Built lazily from the current CreatureData; ReleasePool clears it whenever that data
    /// switches between the plain and evolved forms.
    /// </summary>
    private CreaturePool creaturePool;

    public Setting QueenSetting { get; private set; }
    public BigNumber FinalDPS { get; set; }
    public bool IsEvolved { get; private set; }
    public int CurrentSkillUnlock { get; private set; }
    public DiggingState CurrentDiggingState { get; set; }

    public AutoCreatureSlot(Setting setting)
    {
        QueenSetting = setting;
        CreatureType = UpgradeSystem.CreatureUpgradeType.AutoCreature;
        FinalDPS = BigNumber.ZERO;
    }

    public override CreatureData CreatureData
    {
        // This override replaces the base backing property, so the data comes from QueenSetting
        // and the evolved flag alone.
        get { return IsEvolved ? QueenSetting.evolvedCreatureData : QueenSetting.creatureData; }
    }

    public CreaturePool CreaturePool
    {
        get
        {
            // The pool stays tied to the data it was built with; without ReleasePool an evolved
            // queen would keep spawning the plain creature.
            if (creaturePool == null)
                creaturePool = new CreaturePool(CreaturePrefabName, CreatureData);
            return creaturePool;
        }
    }

    public string CreatureDescription
    {
        get { return Evmevan.Language.Get(CreatureData.DescriptionKey, "Game"); }
    }

    public string CreatureFamilyNameColored
    {
        get
        {
            Color color = MonoSingleton<ColorSettingManager>.Instance.GetUiTextCrabFamilyColor(CreatureFamily);
            // The key uses the family's position plus one, so Krill (0) reads
            // "ui_textformat_family1_colored". {0} receives the family colour code and {1}
            // receives the white code.
            return string.Format(Evmevan.Language.Get("ui_textformat_family" + ((int)CreatureFamily + 1) + "_colored", "Game"), color.ToTk2dTextColorCode(), Color.white.ToTk2dTextColorCode());
        }
    }

    public CreatureSkill[] CreatureSkills
    {
        get { return QueenSetting.skills; }
    }

    public int EvolveLevel
    {
        get { return QueenSetting.evolveLevel; }
    }

    public float FinalCriticalDamageMultiplier
    {
        // Percent to factor: a FinalCriticalDamage of 250 gives 2.5.
        get { return FinalCriticalDamage / 100f; }
    }

    public NextCreatureSkill NextCreatureSkill
    {
        get
        {
            if (CurrentSkillUnlock >= CreatureSkills.Length)
                return null;

            CreatureSkill skill = CreatureSkills[CurrentSkillUnlock];
            // After evolving, every requirement is shifted by EvolveLevel: a skill needing level
            // 10 with EvolveLevel 100 then needs level 110.
            return new NextCreatureSkill(skill, skill.levelRequirement + (IsEvolved ? EvolveLevel : 0));
        }
    }

    public int NextCreatureSkillLevelRequirement
    {
        // Returns 0 when every skill is learned, so callers must check NextCreatureSkill for null,
        // as IsNextSkillRequirementMet does.
        get { return NextCreatureSkill != null ? NextCreatureSkill.LevelRequirement : 0; }
    }

    public bool IsNextSkillRequirementMet
    {
        get { return !IsLocked && NextCreatureSkill != null && Level >= NextCreatureSkillLevelRequirement; }
    }

    public bool IsEvolveRequirementMet
    {
        // Evolving needs an unlocked, unevolved queen that has learned every skill in the current
        // list and reached EvolveLevel.
        get { return !IsLocked && !IsEvolved && CurrentSkillUnlock >= CreatureSkills.Length && Level >= EvolveLevel; }
    }

    public override void Upgrade(int upgradeLevels)
    {
        base.Upgrade(upgradeLevels);

        // The first purchased level unlocks the slot; Unlock does nothing if the slot is already
        // open.
        if (Level > 0)
            Unlock();
    }

    public void LearnNextSkill()
    {
        if (NextCreatureSkill == null)
            return;

        // Does not check the level requirement, so callers such as LoadSaveData can replay skills
        // directly. The stat is read before the index moves on.
        MonoSingleton<GlobalStatSystem>.Instance.AddStat(CreatureSkills[CurrentSkillUnlock].statBonus.Stat);
        CurrentSkillUnlock++;
        TriggerStatsChanged();
    }

    // The evolved queen starts her skills again (they then need EvolveLevel more levels).
    public void Evolve()
    {
        if (IsEvolved)
            return;

        // Must run while CurrentSkillUnlock still counts the plain skills, or their global stats
        // would never be removed.
        RemoveSkillStats();
        IsEvolved = true;
        CurrentSkillUnlock = 0;
        ReleasePool();
        TriggerCreatureChanged();
        TriggerStatsChanged();
    }

    public override void ResetSlot()
    {
        // Same order as in Evolve: stats are removed before the count is zeroed. The base reset
        // then clears local stats, level and lock state.
        RemoveSkillStats();
        CurrentSkillUnlock = 0;
        if (IsEvolved)
        {
            IsEvolved = false;
            ReleasePool();
            TriggerCreatureChanged();
        }

        base.ResetSlot();
    }

    private void ReleasePool()
    {
        if (creaturePool != null)
            creaturePool.Destroy();

        creaturePool = null;
    }

    private void RemoveSkillStats()
    {
        for (int i = 0; i < CurrentSkillUnlock; i++)
        {
            MonoSingleton<GlobalStatSystem>.Instance.RemoveStat(CreatureSkills[i].statBonus.Stat);
        }
    }

    public override string GetSaveData()
    {
        return JsonConvert.SerializeObject(new AutoCreatureSlotSaveData { Lvl = Level, Skill = CurrentSkillUnlock, Evol = IsEvolved });
    }

    public override void LoadSaveData(string data)
    {
        AutoCreatureSlotSaveData saveData = JsonConvert.DeserializeObject<AutoCreatureSlotSaveData>(data);
        // Starts from a clean slot so that stats already in GlobalStatSystem are not added twice.
        ResetSlot();
        Level = saveData.Lvl;
        if (saveData.Evol)
            Evolve();

        // The evolved flag is restored first, so the replayed skills are the post-evolution set.
        // The loop stops at the array length if the saved count is larger.
        while (CurrentSkillUnlock < saveData.Skill && CurrentSkillUnlock < CreatureSkills.Length)
        {
            LearnNextSkill();
        }

        // Unlock is called directly because Level is assigned here instead of going through
        // Upgrade.
        if (Level > 0)
            Unlock();

        TriggerStatsChanged();
    }
}
