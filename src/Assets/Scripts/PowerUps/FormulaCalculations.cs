/*
 * Static game-balance formulas: monster health and gold, co-op experience, offline gold, creature
 * damage, upgrade and artifact costs, and prestige relics. Tuning values come from FormulaSettings
 * and player bonuses from GlobalStatSystem, both read again on every call, so results follow stat
 * changes at once. Exponential curves go through Growth, which works in base-10 logarithms so that
 * results past double's range still become BigNumbers. Percentage bonuses are integer percents,
 * summed and applied as (1 + bonus / 100). Costs pass through ReduceCost, which applies the cost
 * reduction stat and a minimum of one.
 */
using System;

public class FormulaCalculations
{
    private static GameVariables GameVars
    {
        get { return FormulaSettings.Instance.gameVars; }
    }

    private static MonsterGoldVariables GoldVars
    {
        get { return FormulaSettings.Instance.monsterGoldVars; }
    }

    private static GlobalStatSystem Stats
    {
        get { return MonoSingleton<GlobalStatSystem>.Instance; }
    }

    #region Progress & monsters

    public static int GetLevelFromProgress(int progress)
    {
        // Progress 0 or below maps to level 1.
        return Math.Max(1, progress);
    }

    public static Monster.Type GetMonsterTypeByProgress(int progress)
    {
        // The boss check runs first, so progress divisible by both intervals yields Boss. With
        // intervals 10 and 5, progress 10 is a Boss and 15 a MiniBoss. Progress 0 is never
        // special.
        if (progress > 0 && progress % GameVars.bossProgressInterval == 0)
        {
            return Monster.Type.Boss;
        }
        if (progress > 0 && progress % GameVars.miniBossProgressInterval == 0)
        {
            return Monster.Type.MiniBoss;
        }
        return Monster.Type.Normal;
    }

    public static BigNumber CalculateMonsterHealth(int level, Monster.Type monsterType)
    {
        GameVariables vars = GameVars;
        // Types with no case below, such as Normal, keep a multiplier of 1.
        double multiplier = 1d;
        switch (monsterType)
        {
            case Monster.Type.Golden:
                multiplier = vars.goldenMonsterHealthMultiplier;
                break;
            case Monster.Type.MiniBoss:
                multiplier = vars.miniBossHealthMultiplier;
                break;
            case Monster.Type.Boss:
            case Monster.Type.GoldenBoss:
                multiplier = vars.bossHealthMultiplier;
                break;
            case Monster.Type.DailyBoss:
                multiplier = vars.dailyBossHealthMultiplier;
                break;
            case Monster.Type.CoopNormal:
            case Monster.Type.CORAL_REPTILE:
                multiplier = vars.coopMonsterHealthMultiplier;
                break;
            case Monster.Type.CoopBoss:
            case Monster.Type.GUARDIAN:
                multiplier = vars.coopBossHealthMultiplier;
                break;
        }

        if (IsBoss(monsterType))
        {
            // BossHealthReduce is a percent, floored so health never drops below 10%: 25 gives
            // ×0.75, and 150 gives ×0.1.
            multiplier *= Math.Max(0.1d, 1d - Stats.BossHealthReduce / 100d);
        }

        // Level 1 gets the base health; level n gets base × growth^(n-1).
        BigNumber health = Growth(vars.monsterBaseHealth, vars.monsterHealthGrowth, level - 1) * multiplier;
        // Every monster has at least 1 health.
        return BigNumber.Max(BigNumber.Round(health), BigNumber.ONE);
    }

    // The gold a monster drops, with the player's gold bonuses
    public static int CalculateMonsterGold(int level, Monster.Type monsterType)
    {
        // ToInt32 clamps amounts above int.MaxValue to int.MaxValue.
        return CalculateMonsterGoldAmount(level, monsterType).ToInt32();
    }

    public static BigNumber CalculateMonsterGoldAmount(int level, Monster.Type monsterType)
    {
        MonsterGoldVariables vars = GoldVars;
        GlobalStatSystem stats = Stats;
        double multiplier = vars.goldPerMonsterHealth;
        int bonus = stats.GoldDropped + stats.AllGoldReceivedIncrease + stats.MonsterGoldBoost + stats.SkillTreeGoldDropIncrease
            + stats.MemoryGoldDropUp + stats.MonthlySkillGoldDroppedIncrease;
        switch (monsterType)
        {
            case Monster.Type.Normal:
                bonus += stats.NormalMonsterGoldDroppedIncrease;
                break;
            case Monster.Type.Golden:
                multiplier *= vars.goldenMonsterGoldMultiplier;
                bonus += stats.GoldenMonsterGoldDroppedIncrease;
                break;
            case Monster.Type.MiniBoss:
                multiplier *= vars.miniBossGoldMultiplier;
                bonus += stats.BossMonsterGoldDroppedIncrease;
                break;
            case Monster.Type.Boss:
                multiplier *= vars.bossGoldMultiplier;
                bonus += stats.BossMonsterGoldDroppedIncrease;
                break;
            case Monster.Type.GoldenBoss:
                multiplier *= vars.goldenBossGoldMultiplier;
                bonus += stats.BossMonsterGoldDroppedIncrease + stats.GoldenMonsterGoldDroppedIncrease;
                break;
            case Monster.Type.DailyBoss:
                multiplier *= vars.dailyBossGoldMultiplier;
                break;
            case Monster.Type.Tutorial:
                break;
            // Any other type, for example the co-op ones, drops no gold.
            default:
                return BigNumber.ZERO;
        }

        // Gold follows the same level curve as health but ignores the health multipliers of each
        // type. It is the curve × goldPerMonsterHealth × the type's gold multiplier × (1 + bonus /
        // 100); a bonus of 50 gives ×1.5.
        BigNumber gold = Growth(GameVars.monsterBaseHealth, GameVars.monsterHealthGrowth, level - 1) * (multiplier * (1d + bonus / 100d));
        return BigNumber.Max(BigNumber.Round(gold), BigNumber.ONE);
    }

    public static int CalculateMonsterExp(int selectedDifficulty, Monster.Type type)
    {
        GameVariables vars = GameVars;
        // Only GUARDIAN and CoopBoss use the boss base; every other type gets the monster base.
        int baseExp = (type == Monster.Type.GUARDIAN || type == Monster.Type.CoopBoss) ? vars.coopBossBaseExp : vars.coopMonsterBaseExp;
        // Base 100, difficulty 2, a difficulty multiplier of 0.5 and no stat bonus give 100 × 2 ×
        // 1 = 200.
        double exp = baseExp * (1d + selectedDifficulty * vars.coopExpDifficultyMultiplier) * (1d + Stats.CoopEXPMultiplier / 100d);
        return (int)Math.Round(exp);
    }

    // Gold the queens earn while the game is closed
    public static BigNumber CalculateOfflineGold(double offlineSeconds)
    {
        MonsterGoldVariables vars = GoldVars;
        // Absences shorter than the minimum, or AutoCreatureSystem not ready, earn nothing.
        if (offlineSeconds < vars.offlineMinimumSeconds || !MonoSingleton<AutoCreatureSystem>.isInstanceReady)
        {
            return BigNumber.ZERO;
        }

        // Time beyond offlineMaximumSeconds earns nothing more.
        double seconds = Math.Min(offlineSeconds, vars.offlineMaximumSeconds);
        int bonus = Stats.SkillTreeIdleGoldIncrease + Stats.AllGoldReceivedIncrease;
        // The queens' DPS from their levels: the system's total is worked out later, in the first frames
        BigNumber dps = BigNumber.ZERO;
        foreach (CreatureSlot slot in AutoCreatureSystem.Instance.CreatureSlots)
        {
            // Locked slots contribute no DPS.
            if (!slot.IsLocked)
            {
                dps += CalculateCreatureDamage(slot, slot.Level, true);
            }
        }
        // Each point of DPS per second is paid at goldPerMonsterHealth, the same rate per health
        // point that monster gold uses.
        return BigNumber.Round(dps * (seconds * vars.goldPerMonsterHealth * (1d + bonus / 100d)));
    }

    private static bool IsBoss(Monster.Type type)
    {
        // DailyBoss, CoopBoss and GUARDIAN are not counted here, so BossHealthReduce does not
        // lower their health.
        return type == Monster.Type.Boss || type == Monster.Type.MiniBoss || type == Monster.Type.GoldenBoss;
    }

    #endregion

    #region Creatures

    // Damage of one crab hit (player creature) or DPS of a queen (auto creature) at the given level
    public static BigNumber CalculateCreatureDamage(CreatureSlot slot, int level, bool isIncludeBonuses)
    {
        if (level <= 0 || slot.CreatureData == null)
        {
            // A level of 0 or less, or a slot without creature data, deals no damage.
            return BigNumber.ZERO;
        }

        GameVariables vars = GameVars;
        // Queens are told apart from crabs only by the slot's runtime type.
        bool isQueen = slot is AutoCreatureSlot;
        float growth = isQueen ? vars.queenDpsGrowth : vars.crabDamageGrowth;
        // Base damage scales with level and then grows per level: base 2, level 3 and growth 1.1
        // give 6 × 1.21 = 7.26.
        BigNumber damage = Growth(slot.CreatureData.baseDamage * level, growth, level - 1);
        if (!isIncludeBonuses)
        {
            return damage;
        }

        GlobalStatSystem stats = Stats;
        // The slot's own bonus (a crab evolution's) adds to the global ones
        int bonus = slot.DamageIncrease + stats.AllCreatureDamageIncrease + stats.ArtifactDamageIncrease + stats.AllCreatureArtifactDamageIncrease
            + stats.MemoryAllCreatureDmgUp + stats.AllCreatureSkillTreeDamageIncrease + stats.AllCreatureMonthlySkillDamageIncrease;
        // The gem sets multiply: the family's set multiplier, then the full-set one (x1 while none)
        int setMultiplier = 0;
        // Other families add no family bonus, and their set multiplier stays 0, which counts as
        // ×1.
        switch (slot.CreatureData.family)
        {
            case Creature.Family.Krill:
                bonus += stats.AllKrillDamageIncrease + stats.AllKrillArtifactDamageIncrease + stats.AllKrillCrystalBonusDamageIncrease;
                setMultiplier = stats.AllKrillCrystalSetDamageMultiplierIncrease;
                break;
            case Creature.Family.Crab:
                bonus += stats.AllCrabDamageIncrease + stats.AllCrabArtifactDamageIncrease + stats.AllCrabCrystalBonusDamageIncrease;
                setMultiplier = stats.AllCrabCrystalSetDamageMultiplierIncrease;
                break;
            case Creature.Family.Lobster:
                bonus += stats.AllLobsterDamageIncrease + stats.AllLobsterArtifactDamageIncrease + stats.AllLobsterCrystalBonusDamageIncrease;
                setMultiplier = stats.AllLobsterCrystalSetDamageMultiplierIncrease;
                break;
        }

        // Set multipliers of 0 or below count as 1; a family multiplier of 3 and a full-set one of
        // 2 give ×6, before the percent bonus.
        damage = damage * Math.Max(setMultiplier, 1) * Math.Max(stats.AllCreatureCrystalFullSetDamageMultiplierIncrease, 1);
        if (isQueen)
        {
            bonus += stats.AllAutoCreatureDamageIncrease + stats.AllAutoCreatureArtifactDamageIncrease;
            // Queens take only the auto-creature bonuses and return here, skipping the
            // player-creature ones.
            return damage * (1d + bonus / 100d);
        }

        bonus += stats.AllPlayerCreatureArtifactDamageIncrease + stats.AllPlayerCreatureSkillDamageIncrease;
        damage = damage * (1d + bonus / 100d);
        if (stats.AllPlayerCreatureBonusFromAutoDamage > 0 && MonoSingleton<AutoCreatureSystem>.isInstanceReady)
        {
            // Crabs gain a flat share of the total queen DPS after their bonuses: 10% of 500 DPS
            // adds 50.
            damage += AutoCreatureSystem.Instance.TotalAutoCreatureDPS * (stats.AllPlayerCreatureBonusFromAutoDamage / 100d);
        }
        return damage;
    }

    // Gold to raise the creature from this level to the next
    public static BigNumber CalculateCreatureUpgradeCost(CreatureSlot slot, int level)
    {
        GameVariables vars = GameVars;
        AutoCreatureSlot queenSlot = slot as AutoCreatureSlot;
        // Queens grow from the base cost in their own setting, crabs from one shared base. The
        // exponent is level itself, so level 0 costs exactly the base before reduction.
        BigNumber cost = queenSlot != null
            ? Growth(queenSlot.QueenSetting.baseCost, vars.queenCostGrowth, level)
            : Growth(vars.crabBaseCost, vars.crabCostGrowth, level);
        return ReduceCost(cost);
    }

    public static BigNumber CalculateAutoCreatureSkillCost(AutoCreatureSlot slot, int levelRequirement)
    {
        // The cost reduction is already applied to the upgrade cost before the multiplier and
        // rounding.
        return BigNumber.Round(CalculateCreatureUpgradeCost(slot, levelRequirement) * GameVars.queenSkillCostMultiplier);
    }

    public static BigNumber CalculateAutoCreatureEvolutionCost(AutoCreatureSlot slot, int evolveLevel)
    {
        return BigNumber.Round(CalculateCreatureUpgradeCost(slot, evolveLevel) * GameVars.queenEvolutionCostMultiplier);
    }

    #endregion

    #region Power-ups

    // Gold for the given level of a power-up: grows from the crab level cost at which it unlocks
    public static BigNumber CalculatePowerUpUpgradeCost(PowerUp powerUp, int level)
    {
        GameVariables vars = GameVars;
        // Without power-up data the unlock level is taken as 1.
        int unlockLevel = powerUp.powerUpData != null ? powerUp.powerUpData.unlockLevelRequirement : 1;
        // The first factor is the crab cost curve at the unlock level, scaled by
        // powerUpCostMultiplier. The second grows with the power-up's level and is 1 at level 1.
        BigNumber cost = Growth(vars.crabBaseCost * vars.powerUpCostMultiplier, vars.crabCostGrowth, unlockLevel)
            * Growth(1d, vars.powerUpCostGrowth, level - 1);
        return ReduceCost(cost);
    }

    public static float GetSkillDurationMultiplier()
    {
        // This returns the extra fraction, not a total multiplier: 20 gives 0.2.
        return Stats.SkillDurationUp / 100f;
    }

    #endregion

    #region Artifacts & prestige

    // Relics for the next mutation; none once all are owned
    public static int CalculateBuyArtifactCost(int artifactsCount)
    {
        if (artifactsCount >= ArtifactManager.Instance.Artifacts.Count)
            return 0;
        int next = artifactsCount + 1;
        // With growth 1.5 and 2 owned, next is 3: 3 × 3.375 = 10.125, floored to 10.
        return (int)Math.Floor(next * Math.Pow(GameVars.buyArtifactCostGrowth, next));
    }

    // Pearls to extract a mutation
    public static int CalculateSellArtifactCost(int artifactsCount, int level)
    {
        GameVariables vars = GameVars;
        // The per-artifact term starts counting only from the second owned artifact.
        return vars.sellArtifactBaseCost + vars.sellArtifactCostPerArtifact * Math.Max(0, artifactsCount - 1) + vars.sellArtifactCostPerLevel * level;
    }

    public static BigNumber CalculateUpgradeArtifactCost(Artifact currentDisplayedArtifact)
    {
        return CalculateUpgradeArtifactCost(currentDisplayedArtifact.Level, currentDisplayedArtifact.CostFactorX, currentDisplayedArtifact.CostFactorY);
    }

    // Relics to raise a mutation from this level to the next
    public static BigNumber CalculateUpgradeArtifactCost(int level, float costFactorX, float costFactorY)
    {
        // The double result converts implicitly; factors X = 1, Y = 2 at level 2 give 3² = 9.
        BigNumber cost = costFactorX * Math.Pow(level + 1, costFactorY);
        return BigNumber.Max(BigNumber.Round(cost), BigNumber.ONE);
    }

    // Relics a prestige gives at the given progress
    public static BigNumber CalculatePrestigeRelics(int progress)
    {
        GameVariables vars = GameVars;
        int distance = progress - vars.prestigeRelicProgressOffset;
        // Progress at or below the offset yields no relics.
        if (distance <= 0)
        {
            return BigNumber.ZERO;
        }

        BigNumber relics = Math.Floor(Math.Pow(distance / vars.prestigeRelicProgressDivider, vars.prestigeRelicExponent));
        relics = relics * (1d + Stats.RelicsDroppedIncrease / 100d);
        if (MonoSingleton<ArtifactManager>.isInstanceReady)
        {
            // Flat relics per owned artifact are added after the percent bonus, so that bonus does
            // not scale them.
            relics += Stats.PrestigeRelicByArtifactCount * (double)ArtifactManager.Instance.ArtifactsCount;
        }
        // Past the offset a prestige gives at least one relic.
        return BigNumber.Max(BigNumber.Floor(relics), BigNumber.ONE);
    }

    public static int CalculateTrophiesConversion(int totalCrystalCount, int totalSkillPoints)
    {
        return totalCrystalCount * GameVars.trophiesPerCrystal + totalSkillPoints * GameVars.trophiesPerSkillPoint;
    }

    #endregion

    // baseValue * growth^steps, worked out in powers of ten so that it goes past the range of a double
    private static BigNumber Growth(double baseValue, double growth, int steps)
    {
        // A base of zero or less yields zero, since its logarithm is undefined.
        if (baseValue <= 0d)
        {
            return BigNumber.ZERO;
        }
        // Negative steps count as 0. Base 10, growth 1.5 and 2 steps give log 1 + 2 × 0.176 =
        // 1.352, so exponent 1 and significand 10^0.352 ≈ 2.25, which is 22.5.
        double log = Math.Log10(baseValue) + Math.Max(0, steps) * Math.Log10(growth);
        int exponent = (int)Math.Floor(log);
        // The fractional part of the log puts the significand between 1 and 10, already in normal
        // form.
        return new BigNumber((float)Math.Pow(10d, log - exponent), exponent);
    }

    private static BigNumber ReduceCost(BigNumber cost)
    {
        // The reduction is capped at 90%, so a cost never falls below a tenth.
        double reduce = Math.Min(0.9d, Stats.UpgradeCostReduce / 100d);
        // Costs are rounded to whole gold, with a minimum of 1.
        return BigNumber.Max(BigNumber.Round(cost * (1d - reduce)), BigNumber.ONE);
    }
}
