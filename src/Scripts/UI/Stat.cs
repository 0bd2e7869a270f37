/*
 * Describes one bonus as a type and an integer amount. Managers such as KingMountManager and
 * MonthlySkillManager build Stats and add them to or remove them from GlobalStatSystem. All
 * display text is looked up through Language, using keys built from the enum member's name.
 * GetDescriptionFormat picks one of three format keys by type and puts the stat's name into it.
 * GetDescription then fills in the amount and the optional highlight colours.
 */
using System;
using System.Collections.Generic;
using Evmevan;
using UnityEngine;

[Serializable]
public class Stat
{
    /// <summary>
    /// Member names are part of the text keys: GetName and GetDescriptionFormat use "stat_name_"
    /// plus the name, and a name ending in "Reduce" selects the reduce format, so renaming a member
    /// changes its text. Unity serialization stores an enum field as its number, so inserting or
    /// reordering members would change what already-serialized Stats mean.
    /// </summary>
    public enum Type
    {
        /// <summary>
        /// The default type: a Stat made with the parameterless constructor has this type until
        /// type is set.
        /// </summary>
        ExtraPlayerCreature,
        AllPlayerCreatureSkillDamageIncrease,
        BubbleShieldOn,
        ActivatedSkillCount,
        SpawnedPlayerCreatureSpeedIncrease,
        ArtifactDamageIncrease,
        /// <summary>
        /// KingMountManager.UpdateStat sets this to 1 while the month's King Mount is owned and to
        /// 0 otherwise; it is in the counted set, so it is shown as a count.
        /// </summary>
        KingMountCreature,
        AllPlayerCreatureBonusFromAutoDamage,
        EvolutionGildLevels,
        AllCreatureDamageIncrease,
        AllCreatureCriticalChanceIncrease,
        AllCreatureCriticalDamageIncrease,
        AllCreatureDodgeChanceIncrease,
        AllCreatureSpeedIncrease,
        AllCreatureDamageVsBoss,
        AllCreatureBadgesBonusDamageIncrease,
        AllCreatureCrystalFullSetDamageMultiplierIncrease,
        AllKrillDamageIncrease,
        AllKrillCriticalChanceIncrease,
        AllKrillCriticalDamageIncrease,
        AllKrillDodgeChanceIncrease,
        AllKrillSpeedIncrease,
        AllKrillSpecialDamageBySpeed,
        AllKrillSpecialCriticalDamageByQueen,
        AllKrillEvolutionBonusDamageIncrease,
        AllKrillCrystalBonusDamageIncrease,
        AllKrillCrystalSetDamageMultiplierIncrease,
        AllCrabDamageIncrease,
        AllCrabCriticalChanceIncrease,
        AllCrabCriticalDamageIncrease,
        AllCrabDodgeChanceIncrease,
        AllCrabSpeedIncrease,
        AllCrabSpecialSelfDestruct,
        AllCrabSpecialGoldDrop,
        AllCrabEvolutionBonusDamageIncrease,
        AllCrabCrystalBonusDamageIncrease,
        AllCrabCrystalSetDamageMultiplierIncrease,
        AllLobsterDamageIncrease,
        AllLobsterCriticalChanceIncrease,
        AllLobsterCriticalDamageIncrease,
        AllLobsterDodgeChanceIncrease,
        AllLobsterSpeedIncrease,
        AllLobsterSpecialThornDamage,
        AllLobsterSpecialBossDamage,
        AllLobsterEvolutionBonusDamageIncrease,
        AllLobsterCrystalBonusDamageIncrease,
        AllLobsterCrystalSetDamageMultiplierIncrease,
        GoldDropped,
        MonsterGoldBoost,
        ExtraAutoCreature,
        AllAutoCreatureDamageIncrease,
        AllAutoCreatureDamageVsBoss,
        ConstantDamageToMonster,
        AllAutoCreatureSkillDamageIncrease,
        AllCreatureSkillDamageIncrease,
        AllCreatureSkillSpeedIncrease,
        AllAutoCreatureSpawnSpeedIncrease,
        AllAutoCreatureSkillSpeedIncrease,
        /// <summary>
        /// Ends in "Reduce" and is not counted, so its description uses ui_textformat_stat_reduce;
        /// the same holds for every other ...CooldownReduce member here.
        /// </summary>
        SkillNukeCooldownReduce,
        SkillAutoSpawnCooldownReduce,
        SkillCriticalCooldownReduce,
        SkillExtraAutoCooldownReduce,
        SkillExtraPlayerCooldownReduce,
        SkillGoldCooldownReduce,
        SkillAutoSpawnDurationIncrease,
        SkillCriticalDurationIncrease,
        SkillExtraAutoDurationIncrease,
        SkillExtraPlayerDurationIncrease,
        SkillGoldAmountIncrease,
        AllCreatureArtifactDamageIncrease,
        AllKrillArtifactDamageIncrease,
        AllCrabArtifactDamageIncrease,
        AllLobsterArtifactDamageIncrease,
        AllPlayerCreatureArtifactDamageIncrease,
        AllAutoCreatureArtifactDamageIncrease,
        BossMonsterGoldDroppedIncrease,
        NormalMonsterGoldDroppedIncrease,
        AllGoldReceivedIncrease,
        GoldenMonsterChanceIncrease,
        GoldenMonsterGoldDroppedIncrease,
        DoubleFairyChanceIncrease,
        FairyIntervalReduce,
        RelicsDroppedIncrease,
        /// <summary>
        /// Ends in "Reduced", not "Reduce", but it is in the counted set, which is checked first,
        /// so it gets the count format.
        /// </summary>
        ProgressDistanceReduced,
        UpgradeCostReduce,
        PrestigeStartProgress,
        BossHealthReduce,
        BossTimerSpeedReduce,
        BossTimeIncrease,
        AutoBubbleShieldOn,
        AllAutoCreatureCriticalExtraDamage,
        AllAmethystSkillTreeDamageIncrease,
        AllEmeraldSkillTreeDamageIncrease,
        AllGarnetSkillTreeDamageIncrease,
        AllCreatureSkillTreeDamageIncrease,
        SkillTreeGoldDropIncrease,
        SkillTreeIdleGoldIncrease,
        EvolveRelicIncrease,
        PrestigeRelicByArtifactCount,
        ArtifactSetRelicIncrease,
        CrystalDamageIncrease,
        FairySkillDurationIncrease,
        BossDropPearlChance,
        MonsterDeathSpeedBoost,
        SkillNukeEnhance,
        SkillAutoSpawnEnhance,
        SkillCriticalEnhance,
        SkillExtraAutoEnhance,
        SkillExtraPlayerEnhance,
        SkillGoldEnhance,
        GoldenBossMonsterChance,
        ExplodingFairy,
        TreasureBlueFairy,
        PlayerUniqueCreature,
        AutoUniqueCreature,
        SpikyVines,
        AmethystSpecialSkillSpawnOnTap,
        EmeraldSpecialSkillGoldOnCritical,
        GarnetSpecialSkillDamageOnDodge,
        SpecialCreatureSkillTreeDamageIncrease,
        CustomCreatureDamageIncrease,
        CustomCreatureCriticalChanceIncrease,
        CustomCreatureCriticalDamageIncrease,
        CustomCreatureDodgeChanceIncrease,
        CustomCreatureSpeedIncrease,
        CoopEXPMultiplier,
        CoopAllyEXPMultiplier,
        CustomCreatureSkillDamageIncrease,
        CustomCreatureSkillSpeedIncrease,
        ExtraCustomCreature,
        CustomCreatureBubbleShield,
        CustomCreatureDodgeDamage,
        CustomCreatureBoost,
        AllyCustomCreatureDamageIncrease,
        CustomCreatureDamageVsBoss,
        CustomCreatureAutoSpawn,
        ContributionExpRewardIncrease,
        BodyPartsAllCreatureDamageIncrease,
        LegPartsAllCreatureDamageIncrease,
        LClawPartsAllCreatureDamageIncrease,
        RClawPartsAllCreatureDamageIncrease,
        TapperCrabDurationIncrease,
        EvmevanCrabSpawnSpeedIncrease,
        CoopTimerAndCostReduction,
        IdleAutoAdvanceProgress,
        PearlDropsFromFairies,
        GoldenRayGoldBoost,
        SkillActiveCreatureDamageBuff,
        KingMountSkillCooldownReduce,
        KingMountSkillDurationIncrease,
        KingMountDamageIncrease,
        KingMountLaserCount,
        AllCreatureMonthlySkillDamageIncrease,
        AllAmethystMonthlySkillDamageIncrease,
        AllEmeraldMonthlySkillDamageIncrease,
        AllGarnetMonthlySkillDamageIncrease,
        MonthlySkillGoldDroppedIncrease,
        MidasBonus,
        TournamentLeap,
        TournamentMastery,
        SkillActiveDurationUp,
        SkillActiveGoldUp,
        LimitedBossPearlChance,
        HonorBonus,
        EcdysisDnaBonus,
        MemoryAllCreatureDmgUp,
        MemoryGoldDropUp,
        Tournament,
        SuperEcdysisDnaBonus,
        MonthlySkillCrystalDamageIncrease,
        MonthlySkillExtraFairyChance,
    }

    /// <summary>
    /// The value shown as {0}, read as a percent unless the type is counted. MonthlyMultiLevelSkill
    /// multiplies it by the skill level, so 5 at level 3 gives 15.
    /// </summary>
    public int amount;

    public Stat.Type type;

    /// <summary>
    /// Needed for object initialisers such as new Stat { type = ..., amount = ... } in
    /// MonthlySkillManager.GetMemorySkill; it leaves amount at 0.
    /// </summary>
    public Stat()
    {
    }

    public Stat(Stat.Type type, int amount)
    {
        this.type = type;
        this.amount = amount;
    }

    // Stats counted in units rather than percent
    private static readonly HashSet<Type> COUNTED_TYPES = new HashSet<Type>
    {
        Type.ExtraPlayerCreature, Type.ExtraAutoCreature, Type.ExtraCustomCreature, Type.ActivatedSkillCount, Type.EvolutionGildLevels,
        Type.PrestigeStartProgress, Type.BossTimeIncrease, Type.KingMountLaserCount, Type.KingMountCreature, Type.BubbleShieldOn,
        Type.AutoBubbleShieldOn, Type.CustomCreatureAutoSpawn, Type.IdleAutoAdvanceProgress, Type.ProgressDistanceReduced,
        Type.Tournament, Type.TournamentLeap, Type.TournamentMastery, Type.PlayerUniqueCreature, Type.AutoUniqueCreature,
        Type.ExplodingFairy, Type.TreasureBlueFairy, Type.SpikyVines, Type.CustomCreatureBubbleShield,
    };

    /// <summary>
    /// For example, GoldDropped looks up "stat_name_GoldDropped"; a type value outside the defined
    /// members would put its number into the key instead.
    /// </summary>
    public string GetName()
    {
        return Language.Get("stat_name_" + type);
    }

    // {0} the amount, {1} and {2} the colour codes around it, e.g. "{1}+{0}%{2} Krill damage"
    public static string GetDescriptionFormat(Stat.Type type)
    {
        // Counted types are tested first, then the name's suffix: KingMountLaserCount gives the
        // count key, BossHealthReduce the reduce key and AllKrillSpeedIncrease the increase key.
        string key = COUNTED_TYPES.Contains(type) ? "ui_textformat_stat_count"
            : type.ToString().EndsWith("Reduce") ? "ui_textformat_stat_reduce" : "ui_textformat_stat_increase";
        // {3} is replaced before string.Format runs, because GetDescription passes only three
        // arguments and a {3} left in place would make string.Format throw a FormatException.
        return Language.Get(key).Replace("{3}", Language.Get("stat_name_" + type));
    }

    public string GetDescription(bool isHighlighted, bool isWithAmount)
    {
        // Without the amount, the result is just the stat's name and no format string is used.
        if (!isWithAmount)
        {
            return GetName();
        }
        // Unhighlighted text gets empty codes for {1} and {2}, so the amount keeps the surrounding
        // colour. Highlighted text switches to the highlight colour before the amount and back to
        // white after it, not to whatever colour came before.
        string highlight = isHighlighted ? MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor.ToTk2dTextColorCode() : string.Empty;
        string normal = isHighlighted ? Color.white.ToTk2dTextColorCode() : string.Empty;
        return string.Format(GetDescriptionFormat(type), amount, highlight, normal);
    }
}
