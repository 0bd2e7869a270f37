/*
 * While the power-up is active, it adds to the global stat system a stat for one extra player
 * creature, a skill damage increase, an activation count, and for the Shield or SpeedBoost talent
 * one more stat; Deactivate removes the same set. The talent is copied at activation into
 * currentInstanceTalent, and Deactivate and PrestigeReset read that copy, so they undo exactly
 * what activation added. With the ThirdTapExtraCrab talent it listens to player creature spawns
 * and spawns one more creature on every third spawn. Duration and cooldown scale with global skill
 * stats.
 */
using UnityEngine;

public class ExtraPlayerCreaturePowerUp : PowerUp
{
    public enum Talent
    {
        None,
        ThirdTapExtraCrab,
        IncreasedDuration,
        Shield,
        SpeedBoost
    }

    /// <summary>
    /// Used as the amount of the extra-player-creature stat, so each activation asks for this many
    /// extra creatures.
    /// </summary>
    private const int EXTRA_CRAB_AMOUNT = 1;

    public Talent selectedTalent = Talent.None;
    public int damageIncreaseBase = 0;
    public int damageIncreasePerLevel = 0;
    public float talentIncreasedDurationMultiplier;
    public int talentSpeedMultiplier;

    /// <summary>
    /// Set only in ActivateInternal, so a talent change made while active does not affect which
    /// stat or handler is removed later.
    /// </summary>
    private Talent currentInstanceTalent;
    private Stat extraPlayerCreatureBuff;
    private Stat increasedDamageBuff;
    /// <summary>
    /// Counts spawns since the last bonus spawn; reset to zero on activation and after each bonus
    /// spawn.
    /// </summary>
    private int spawnCount;
    private Stat talentBubbleShieldBuff;
    private Stat talentSpeedBuff;
    private Stat activatedCount;

    protected override bool Init()
    {
        if (base.Init())
        {
            extraPlayerCreatureBuff = new Stat();
            extraPlayerCreatureBuff.type = Stat.Type.ExtraPlayerCreature;
            extraPlayerCreatureBuff.amount = EXTRA_CRAB_AMOUNT;
            increasedDamageBuff = new Stat();
            increasedDamageBuff.type = Stat.Type.AllPlayerCreatureSkillDamageIncrease;

            talentBubbleShieldBuff = new Stat();
            talentBubbleShieldBuff.type = Stat.Type.BubbleShieldOn;
            talentBubbleShieldBuff.amount = 1;

            activatedCount = new Stat(Stat.Type.ActivatedSkillCount, 1);
            // The int is passed by value, so later changes to talentSpeedMultiplier do not change
            // this stat's amount.
            talentSpeedBuff = new Stat(Stat.Type.SpawnedPlayerCreatureSpeedIncrease, talentSpeedMultiplier);

            return true;
        }

        return false;
    }

    protected override void ActivateInternal()
    {
        base.ActivateInternal();

        currentInstanceTalent = selectedTalent;

        GlobalStatSystem.Instance.AddStat(extraPlayerCreatureBuff);
        // Recomputed on every activation, so a level gained between activations shows up in the
        // damage stat.
        increasedDamageBuff.amount = GetDamageIncrease();
        GlobalStatSystem.Instance.AddStat(increasedDamageBuff);

        if (currentInstanceTalent == Talent.Shield)
        {
            GlobalStatSystem.Instance.AddStat(talentBubbleShieldBuff);
        }
        else if (currentInstanceTalent == Talent.ThirdTapExtraCrab)
        {
            CreatureSpawnManager.Instance.OnPlayerCreatureSpawn += PlayerCreatureSpawnHandler;
            // Restarts the count, so spawns from an earlier activation do not count toward the
            // next bonus.
            spawnCount = 0;
        }
        else if (currentInstanceTalent == Talent.SpeedBoost)
        {
            GlobalStatSystem.Instance.AddStat(talentSpeedBuff);
        }

        // Added for every talent and removed at the end of Deactivate, so each active instance
        // counts once.
        GlobalStatSystem.Instance.AddStat(activatedCount);

        AudioManager.Instance.PlaySoundEffect(Audio.GENETIC_SPLIT_ACTIVATE);
    }

    public override void Deactivate()
    {
        base.Deactivate();

        GlobalStatSystem.Instance.RemoveStat(extraPlayerCreatureBuff);
        GlobalStatSystem.Instance.RemoveStat(increasedDamageBuff);

        if (currentInstanceTalent == Talent.Shield)
        {
            GlobalStatSystem.Instance.RemoveStat(talentBubbleShieldBuff);
        }
        else if (currentInstanceTalent == Talent.ThirdTapExtraCrab)
        {
            CreatureSpawnManager.Instance.OnPlayerCreatureSpawn -= PlayerCreatureSpawnHandler;
        }
        else if (currentInstanceTalent == Talent.SpeedBoost)
        {
            GlobalStatSystem.Instance.RemoveStat(talentSpeedBuff);
        }

        GlobalStatSystem.Instance.RemoveStat(activatedCount);
    }

    public override float CalculateActualDuration()
    {
        float originalDuration = base.CalculateActualDuration();
        // The percent stat is turned into a fraction and added to the shared duration multiplier;
        // for example, a stat of 20 and a multiplier of 0.1 give 0.3, so a 10 s base lasts 13 s.
        float growthMultiplier = GlobalStatSystem.Instance.SkillExtraPlayerDurationIncrease / 100f + FormulaCalculations.GetSkillDurationMultiplier();

        // Reads selectedTalent, not the activation copy, so the talent selected right now sets the
        // duration; with a multiplier of 0.5 the 13 s above becomes 19.5 s.
        if (selectedTalent == Talent.IncreasedDuration)
        {
            return originalDuration * (1f + talentIncreasedDurationMultiplier) * (1f + growthMultiplier);
        }
        else
        {
            return originalDuration * (1f + growthMultiplier);
        }
    }

    public override float CalculateActualCooldown()
    {
        // The stat is a percent reduction; for example, 25 gives 0.75 times the base cooldown, and
        // 100 or more gives zero or less.
        return base.CalculateActualCooldown() * (1 - (GlobalStatSystem.Instance.SkillExtraPlayerCooldownReduce / 100f));
    }

    public int GetDamageIncrease()
    {
        // Levels 0 and 1 give only the base; for example, base 10, 5 per level and level 4 give 10
        // + 15 = 25.
        int extraCreatureDamageDelta = Mathf.Max(0, level - 1) * damageIncreasePerLevel;
        return damageIncreaseBase + extraCreatureDamageDelta;
    }

    public override string GetDescriptionDynamicValueString()
    {
        // Shown as a total percentage, so an increase of 25 displays as 125.
        return (GetDamageIncrease() + 100).ToString();
    }

    public override string GetNextLevelDifferenceValueString()
    {
        return damageIncreasePerLevel.ToString();
    }

    protected override void SetTalent(int talent)
    {
        // Casts without a range check; 0 maps to None and 1 to ThirdTapExtraCrab, following the
        // enum order.
        selectedTalent = (Talent)talent;
        base.SetTalent(talent);
    }

    protected override int GetTalent()
    {
        return (int)selectedTalent;
    }

    public override string GetTalentAnalyticsName()
    {
        switch (selectedTalent)
        {
            case Talent.ThirdTapExtraCrab:
                return "GeneticSplit:ImprovedFission";
            case Talent.IncreasedDuration:
                return "GeneticSplit:ProlongingGene";
            case Talent.Shield:
                return "GeneticSplit:BubbleShield";
            case Talent.SpeedBoost:
                return "GeneticSplit:KineticAcceleration";
            default:
                return base.GetTalentAnalyticsName();
        }
    }

    private void PlayerCreatureSpawnHandler(Creature creature)
    {
        if (currentInstanceTalent == Talent.ThirdTapExtraCrab)
        {
            spawnCount++;
            // The first and second spawns only count; the third spawns a creature 20 units to the
            // left in the same origin slot, then the count restarts.
            if (spawnCount >= 3)
            {
                CreatureSpawnManager.Instance.SpawnPlayerCreature(
                    creature.Transform.position + Vector3.left * 20f,
                    creature.OriginCreatureSlot,
                    false);

                spawnCount = 0;
            }
        }
    }

    public override void PrestigeReset()
    {
        // Only the spawn handler is detached before the base reset; the stats added on activation
        // are not removed in this method.
        if (currentInstanceTalent == Talent.ThirdTapExtraCrab)
        {
            CreatureSpawnManager.Instance.OnPlayerCreatureSpawn -= PlayerCreatureSpawnHandler;
        }

        base.PrestigeReset();
    }
}
