using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class AutoCreatureSlot : CreatureSlot
{
    public enum DiggingState
    {
        Locked,
        Available,
        InProgress,
        Completed,
    }

    public string CreatureDescription;

    public string CreatureFamilyNameColored;

    public CreatureSkill[] CreatureSkills;

    public AutoCreatureSlot.DiggingState CurrentDiggingState;

    public int CurrentSkillUnlock;

    public int EvolveLevel;

    public float FinalCriticalDamageMultiplier;

    public BigNumber FinalDPS;

    public bool IsEvolved;

    public bool IsEvolveRequirementMet;

    public bool IsLocked;

    public bool IsNextSkillRequirementMet;

    public NextCreatureSkill NextCreatureSkill;

    public object NextCreatureSkillLevelRequirement;

    public event Action<CreatureSlot> OnCreatureChanged;

    public event Action<CreatureSlot> OnStatsRecalculated;

    public event Action<CreatureSlot> OnUnlocked;

    public void Evolve()
    {
        throw new NotImplementedException();
    }
}
