/*
 * Keeps global stat bonuses as public integer totals and keeps them in step with the set of Stat
 * objects currently applied. AddStat and RemoveStat are the entry points. Each checks membership
 * in a private list, then passes the Stat's type and signed amount to UpdateStat, which adds the
 * amount to the one matching field. Only if that succeeds does the method update the list and
 * raise OnStatsChanged with the type. The totals are public fields, so readers use them directly,
 * and subscribers learn from the event which type moved. PrestigeReset removes every applied stat
 * except MonsterGoldBoost ones through RemoveStat, then forces a large subset of fields to zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// All totals are plain public ints, so any holder of this component can read or overwrite them.
/// Writes made outside AddStat and RemoveStat are not tracked in the private statList. They survive
/// RemoveStat, though PrestigeReset's zeroing clears them for the fields it lists.
/// </summary>
public class GlobalStatSystem : MonoSingleton<GlobalStatSystem>
{
#region Fields

/// <summary>
/// Each field in this class is a running total keyed by a Stat.Type: AddStat adds a Stat's amount
/// and RemoveStat subtracts it, so several applied Stats of one type stack. For example, two stats
/// of 10 and 15 give 25, and removing the first leaves 15. Nothing clamps a total, so a negative
/// amount lowers it. PrestigeReset zeroes every field in this group.
/// </summary>
[Header("All Creature Stats")]
public int AllCreatureDamageIncrease;

public int AllCreatureCriticalChanceIncrease;

public int AllCreatureCriticalDamageIncrease;

public int AllCreatureDodgeChanceIncrease;

public int AllCreatureSpeedIncrease;

public int AllCreatureDamageVsBoss; //%

public int AllCreatureBadgesBonusDamageIncrease; //%

public int AllCreatureCrystalFullSetDamageMultiplierIncrease; //x

/// <summary>
/// The krill, crab and lobster groups share the same ten-field layout and are all zeroed by
/// PrestigeReset. The two special fields in each group are plain counters here: no threshold from
/// their comments is checked anywhere in this class.
/// </summary>
[Header("Individual Creature Stats")]

// KRILL
public int AllKrillDamageIncrease;

public int AllKrillCriticalChanceIncrease;

public int AllKrillCriticalDamageIncrease;

public int AllKrillDodgeChanceIncrease;

public int AllKrillSpeedIncrease;

//>=5600 Missles Damage+5%
public int AllKrillSpecialDamageBySpeed;

//>=56000 Big Queen’s Critical Damage x1.1
public int AllKrillSpecialCriticalDamageByQueen; //%

public int AllKrillEvolutionBonusDamageIncrease; //x

public int AllKrillCrystalBonusDamageIncrease; //x

public int AllKrillCrystalSetDamageMultiplierIncrease; //x

// CRAB
public int AllCrabDamageIncrease;

public int AllCrabCriticalChanceIncrease;

public int AllCrabCriticalDamageIncrease;

public int AllCrabDodgeChanceIncrease;

public int AllCrabSpeedIncrease;

//>=5600 Krakatoa’s first attack will kill the monster
public int AllCrabSpecialSelfDestruct;

//>=56000 Seasalt Gold Drops+25%
public int AllCrabSpecialGoldDropOnDeath; //%

public int AllCrabEvolutionBonusDamageIncrease; //x

public int AllCrabCrystalBonusDamageIncrease; //x

public int AllCrabCrystalSetDamageMultiplierIncrease; //x


// LOBSTER
public int AllLobsterDamageIncrease;

public int AllLobsterCriticalChanceIncrease;

public int AllLobsterCriticalDamageIncrease;

public int AllLobsterDodgeChanceIncrease;

public int AllLobsterSpeedIncrease;

//>=5600 When Reef Down is cast, deal 125% of that Summoner’s click damage instantly
public int AllLobsterSpecialThornDamage;

//>=56000 Destroyer Primes the boss to take 5% more damage during its attacks. (Stacks up to 10 times)
public int AllLobsterSpecialBossDamage; //%

public int AllLobsterEvolutionBonusDamageIncrease; //x

public int AllLobsterCrystalBonusDamageIncrease; //x

public int AllLobsterCrystalSetDamageMultiplierIncrease; //x

/// <summary>
/// GoldDropped and GoldenMonsterChanceIncrease are zeroed by PrestigeReset; MonsterGoldBoost is
/// not.
/// </summary>
[Header("Monster Gold stats")]
public int GoldDropped;

/// <summary>
/// The only stat type PrestigeReset leaves applied: its Stats stay in statList, and this total is
/// neither reduced nor zeroed by a prestige.
/// </summary>
public int MonsterGoldBoost;

public int GoldenMonsterChanceIncrease; // base 5%

/// <summary>
/// Every field in this group is zeroed by PrestigeReset.
/// </summary>
[Header("Auto Creature stats")]
public int ExtraAutoCreature;

public int AllAutoCreatureDamageIncrease;

public int AllAutoCreatureDamageVsBoss; //%

public int AllAutoCreatureSpawnSpeedIncrease;


/// <summary>
/// Both fields here are zeroed by PrestigeReset.
/// </summary>
[Header("Player Creature")]
public int ExtraPlayerCreature;

public int ConstantDamageToMonster;

/// <summary>
/// Every field in this group, cooldown reductions and duration increases included, is zeroed by
/// PrestigeReset. This class only sums them and never turns them into timings.
/// </summary>
[Header("Skill stats")]

public int AllCreatureSkillDamageIncrease;

public int AllPlayerCreatureSkillDamageIncrease;

public int AllAutoCreatureSkillDamageIncrease;

public int AllCreatureSkillSpeedIncrease; //%

public int AllPlayerCreatureBonusFromAutoDamage;

public int AllAutoCreatureSkillSpeedIncrease; //%

public int SkillNukeCooldownReduce;

public int SkillAutoSpawnCooldownReduce;

public int SkillCriticalCooldownReduce;

public int SkillExtraAutoCooldownReduce;

public int SkillExtraPlayerCooldownReduce;

public int SkillGoldCooldownReduce;

public int SkillAutoSpawnDurationIncrease;

public int SkillCriticalDurationIncrease;

public int SkillExtraAutoDurationIncrease;

public int SkillExtraPlayerDurationIncrease;

public int SkillGoldAmountIncrease;

/// <summary>
/// Every artifact total here is zeroed by PrestigeReset.
/// </summary>
[Header("Artifacts Stat")]
public int AllCreatureArtifactDamageIncrease;

public int AllKrillArtifactDamageIncrease;

public int AllCrabArtifactDamageIncrease;

public int AllLobsterArtifactDamageIncrease;

public int AllPlayerCreatureArtifactDamageIncrease;

public int AllAutoCreatureArtifactDamageIncrease;

/// <summary>
/// Every field in this group except BugIntervalReduce is zeroed by PrestigeReset.
/// </summary>
[Header("Progress Stat")]
public int BossMonsterGoldDroppedIncrease; //%

public int NormalMonsterGoldDroppedIncrease; //%

public int AllGoldReceivedIncrease; //%

public int GoldenMonsterGoldDroppedIncrease; //%

public int DoubleFairyChanceIncrease; //%

public int FairyIntervalReduce; //%

public int BugIntervalReduce;

public int RelicsDroppedIncrease; //%

public int ProgressDistanceReduced;

public int UpgradeCostReduce; //%

public int PrestigeStartProgress;

public int BossHealthReduce; //%

public int BossTimerSpeedReduce; //%

public int BossTimeIncrease;

// adds a shield that holds up to 3% of max HP damage instance
public int BubbleShieldOn;

/// <summary>
/// Like BubbleShieldOn above, this is a summed counter rather than a flag. Each applied stat adds
/// its amount, so two stats of 1 give 2, and the value stays above zero until every such stat is
/// removed or PrestigeReset zeroes it.
/// </summary>
public int AutoBubbleShieldOn;

public int AllAutoCreatureCriticalExtraDamage; //%

public int SpawnedPlayerCreatureSpeedIncrease; //%

/// <summary>
/// Every skill tree total here is zeroed by PrestigeReset.
/// </summary>
[Header("Skill Tree stats")]
public int AllAmethystSkillTreeDamageIncrease;

public int AllEmeraldSkillTreeDamageIncrease;

public int AllGarnetSkillTreeDamageIncrease;

public int AllCreatureSkillTreeDamageIncrease;

public int SkillTreeGoldDropIncrease; // base 5%

public int SkillTreeIdleGoldIncrease; // base 3%

/// <summary>
/// Every field in this group is zeroed by PrestigeReset.
/// </summary>
[Header("Ruby Value stats")]
public int EvolveRelicIncrease;

public int PrestigeRelicByArtifactCount;

public int ArtifactSetRelicIncrease;

public int CrystalDamageIncrease;

public int ArtifactDamageIncrease;

/// <summary>
/// Every field from here through SpecialCreatureSkillTreeDamageIncrease is zeroed by PrestigeReset.
/// </summary>
[Header("Badge Stat")]
public int FairySkillDurationIncrease;

public int BossDropPearlChance;

public int MonsterDeathSpeedBoost; //%

public int SkillNukeEnhance;

public int SkillAutoSpawnEnhance;

public int SkillCriticalEnhance;

public int SkillExtraAutoEnhance;

public int SkillExtraPlayerEnhance;

public int SkillGoldEnhance;

public int GoldenBossMonsterChance;

public int ExplodingFairy;

public int TreasureBlueFairy;

public int PlayerUniqueCreature;

public int AutoUniqueCreature;

// Killing a monster has a chance to bring forth Thorny Vines, dealing damage equal to 1000% of this creature's click DPS
public int SpikyVines;

public int AmethystSpecialSkillSpawnOnTap; //%

public int EmeraldSpecialSkillGoldOnCritical; //%

//30% of the dodged damage returns back to the monster
public int GarnetSpecialSkillDamageOnDodge; //%

// increase evolution gold
public int EvolutionGildLevels;

public int SpecialCreatureSkillTreeDamageIncrease; //%

/// <summary>
/// The mount, forge, coop, bless, plunder and arena totals below are not in PrestigeReset's zero
/// list, apart from ActivatedSkillCount. Their listed Stats are still removed by the prestige loop,
/// so these totals lose those contributions without being forced to zero.
/// </summary>
[Header("Mount Stat")]
public int KingMountSkillCooldownReduce;

public int KingMountSkillDurationIncrease;

public int KingMountDamageIncrease;

/// <summary>
/// Fed by Stat.Type.KingMountLaserCount in UpdateStat; the enum name and the field name differ.
/// </summary>
public int KingMountLaserIncrease;

public int KingMountCreature;

[Header("Forge Stat")]
public int CustomCreatureDamageIncrease;

public int CustomCreatureCriticalChanceIncrease;

public int CustomCreatureCriticalDamageIncrease;

public int CustomCreatureDodgeChanceIncrease;

public int CustomCreatureSpeedIncrease;

/// <summary>
/// Despite the name, this is summed like every other field, not multiplied: applied stats of 2 and
/// 3 give 5.
/// </summary>
public int CoopEXPMultiplier;

public int CoopAllyEXPMultiplier;

public int CustomCreatureSkillDamageIncrease;

public int CustomCreatureSkillSpeedIncrease; //%

public int ExtraCustomCreature;

// Adds a shield that holds up to 5% of max HP damage instance before Coop BB
public int CustomCreatureBubbleShield; //%

public int CustomCreatureDodgeDamage; //%

public int CustomCreatureBoost; //%

public int AllyCustomCreatureDamageIncrease;

public int CustomCreatureDamageVsBoss; //%

public int CustomCreatureAutoSpawn;

[Header("Coop Stat")]
//EXP reward after a Co-Op boss is defeated.
public int ContributionExpRewardIncrease;

public int BodyPartsAllCreatureDamageIncrease;

public int LegPartsAllCreatureDamageIncrease;

public int LClawPartsAllCreatureDamageIncrease;

public int RClawPartsAllCreatureDamageIncrease;

public int TapperCrabDurationIncrease;

public int EvmevanCrabSpawnSpeedIncrease;

//Decrease Co-op boss timer length (–5s) and Co-Op crystal cost by 2%, up to a maximum of 50%.
public int CoopTimerAndCostReduction; //%

[Header("Coop Skill Stat")]
//Advance spawnedPlayer creature by given distance after killing a Co-Op boss.
public int IdleAutoAdvanceProgress;

//All fairies has a chance to drop pearls when touched.
public int PearlDropsFromFairies; //%

public int GoldenRayGoldBoost; //%

//All active skills will increase other creature damage by given amount for a fixed duration after used.
public int SkillActiveCreatureDamageBuff; //%

/// <summary>
/// The one field from the mount group onward that PrestigeReset zeroes. It is summed through
/// UpdateStat like the others, so it holds the sum of stat amounts rather than a count of calls
/// made here.
/// </summary>
public int ActivatedSkillCount;

public int KingMountSkillTreeDamageIncrease; //%

public int TapperCrabCreature;

public int EvmevanCrabCreature;

public int PlayerUsSkillTreeDamageIncrease;

[Header("Bless Stat")]
public int AllCreatureMonthlySkillDamageIncrease; //%

public int AllAmethystMonthlySkillDamageIncrease; //%

public int AllEmeraldMonthlySkillDamageIncrease; //%

public int AllGarnetMonthlySkillDamageIncrease; //%

public int MonthlySkillGoldDroppedIncrease; //%

public int TournamentLeap;

public int TournamentMastery;

public int LimitedBossPearlChance; //%

[Header("Plunder Stat")]
public int EcdysisDnaBonus; //%

public int SuperEcdysisDnaBonus; //%

public int HonorBonus; //%

public int MidasBonus; //%

[Header("Arena")]
public int SkillDurationUp; //%

public int SkillActiveGoldUp; //%

public int MemoryAllCreatureDmgUp; //%

public int MemoryGoldDropUp; //%

public int MonthlySkillCrystalDamageIncrease; //%

public int MonthlySkillExtraFairyChance; //%

public int Tournament;

//Privates
private List<Stat> statList = new List<Stat>();

#endregion

#region Events

/// <summary>
/// Raised after a successful AddStat or RemoveStat, once both the field and statList are updated,
/// and carries only the type that changed; handlers read the new total from the field.
/// PrestigeReset's zeroing raises nothing, only its RemoveStat calls do, so handlers run during a
/// reset see totals before they are zeroed.
/// </summary>
public event Action<Stat.Type> OnStatsChanged;

#endregion

#region Methods

/// <summary>
/// Applies a Stat once. For example, a Stat of AllKrillDamageIncrease with amount 10 on a fresh
/// total takes it from 0 to 10, records the Stat and raises OnStatsChanged; calling again with the
/// same Stat changes nothing. A zero amount still records the Stat and raises the event.
/// </summary>
public virtual void AddStat(Stat stat)
{
    // statList holds exactly the Stats whose amounts are folded into the fields. This membership
    // test, by List.Contains and so by Stat's equality, is what stops one Stat being counted
    // twice.
    if (statList.Contains(stat))
        return;
    
    bool success = true;
    // UpdateStat reports false for a type it has no case for. The Stat is then neither recorded
    // nor announced, so a later RemoveStat with it returns at once without subtracting.
    success = UpdateStat(stat.type, stat.amount);
    if (success)
    {
        // Recorded only after the field changed, so the list and the totals agree when the event
        // runs.
        statList.Add (stat);
        
        // The null check is needed because invoking an event with no subscribers would throw a
        // NullReferenceException.
        if(OnStatsChanged != null)
            OnStatsChanged(stat.type);
    }
}

/// <summary>
/// Undoes AddStat by subtracting the Stat's amount as read now. The Stat must still carry the type
/// and amount it had when added, or the total drifts: added with 10 and removed with 12, a total
/// that started at 0 ends at -2.
/// </summary>
public virtual void RemoveStat(Stat stat)
{
    // Stats never added, or already removed, are ignored, so a second RemoveStat cannot subtract
    // twice.
    if (!statList.Contains(stat))
        return;
    
    bool success = true;
    // The negated amount reaches the same switch case AddStat used, so an add followed by a remove
    // restores the total.
    success = UpdateStat(stat.type, -stat.amount);
    
    if (success)
    {
        // Removes the first element equal to the Stat, matching the Contains check above.
        statList.Remove (stat);
        
        // Fires only when the subtraction went through, with the same type the add announced.
        if(OnStatsChanged != null)
            OnStatsChanged(stat.type);
    }
}

/// <summary>
/// Maps one Stat.Type to one field and adds the signed amount; every case touches a single field.
/// Returns false only through the default case. Being protected virtual, it can be overridden in a
/// subclass to route more types and return true so AddStat records them.
/// </summary>
protected virtual bool UpdateStat(Stat.Type type, int amount)
{
    bool success = true;
    
    // Cases are grouped roughly by inspector header but not in field order, and a few enum names
    // differ from the field they feed. To trace a field, search for it here rather than assuming a
    // same-named type.
    switch (type)
    {                           
        case Stat.Type.AllCreatureDamageIncrease:
        AllCreatureDamageIncrease += amount;
        break;
        case Stat.Type.AllCreatureCriticalChanceIncrease:
        AllCreatureCriticalChanceIncrease += amount;
        break;
        case Stat.Type.AllCreatureCriticalDamageIncrease:
        AllCreatureCriticalDamageIncrease += amount;
        break;
        case Stat.Type.AllCreatureDodgeChanceIncrease:
        AllCreatureDodgeChanceIncrease += amount;
        break;
        case Stat.Type.AllCreatureSpeedIncrease:
        AllCreatureSpeedIncrease += amount;
        break;
        case Stat.Type.AllCreatureDamageVsBoss:
        AllCreatureDamageVsBoss += amount;
        break;
        case Stat.Type.AllCreatureBadgesBonusDamageIncrease:
        AllCreatureBadgesBonusDamageIncrease += amount;
        break;
        case Stat.Type.AllCreatureCrystalFullSetDamageMultiplierIncrease:
        AllCreatureCrystalFullSetDamageMultiplierIncrease += amount;
        break;

        case Stat.Type.AllKrillDamageIncrease:
        AllKrillDamageIncrease += amount;
        break;
        case Stat.Type.AllKrillCriticalChanceIncrease:
        AllKrillCriticalChanceIncrease += amount;
        break;
        case Stat.Type.AllKrillCriticalDamageIncrease:
        AllKrillCriticalDamageIncrease += amount;
        break;
        case Stat.Type.AllKrillDodgeChanceIncrease:
        AllKrillDodgeChanceIncrease += amount;
        break;
        case Stat.Type.AllKrillSpeedIncrease:
        AllKrillSpeedIncrease += amount;
        break;
        case Stat.Type.AllKrillSpecialDamageBySpeed:
        AllKrillSpecialDamageBySpeed += amount;
        break;
        case Stat.Type.AllKrillSpecialCriticalDamageByQueen:
        AllKrillSpecialCriticalDamageByQueen += amount;
        break;
        case Stat.Type.AllKrillEvolutionBonusDamageIncrease:
        AllKrillEvolutionBonusDamageIncrease += amount;
        break;
        case Stat.Type.AllKrillCrystalBonusDamageIncrease:
        AllKrillCrystalBonusDamageIncrease += amount;
        break;
        case Stat.Type.AllKrillCrystalSetDamageMultiplierIncrease:
        AllKrillCrystalSetDamageMultiplierIncrease += amount;
        break;

        case Stat.Type.AllCrabDamageIncrease:
        AllCrabDamageIncrease += amount;
        break;
        case Stat.Type.AllCrabCriticalChanceIncrease:
        AllCrabCriticalChanceIncrease += amount;
        break;
        case Stat.Type.AllCrabCriticalDamageIncrease:
        AllCrabCriticalDamageIncrease += amount;
        break;
        case Stat.Type.AllCrabDodgeChanceIncrease:
        AllCrabDodgeChanceIncrease += amount;
        break;
        case Stat.Type.AllCrabSpeedIncrease:
        AllCrabSpeedIncrease += amount;
        break;
        case Stat.Type.AllCrabSpecialSelfDestruct:
        AllCrabSpecialSelfDestruct += amount;
        break;
        // Enum value AllCrabSpecialGoldDrop feeds the field AllCrabSpecialGoldDropOnDeath.
        case Stat.Type.AllCrabSpecialGoldDrop:
        AllCrabSpecialGoldDropOnDeath += amount;
        break;
        case Stat.Type.AllCrabEvolutionBonusDamageIncrease:
        AllCrabEvolutionBonusDamageIncrease += amount;
        break;
        case Stat.Type.AllCrabCrystalBonusDamageIncrease:
        AllCrabCrystalBonusDamageIncrease += amount;
        break;
        case Stat.Type.AllCrabCrystalSetDamageMultiplierIncrease:
        AllCrabCrystalSetDamageMultiplierIncrease += amount;
        break;

        case Stat.Type.AllLobsterDamageIncrease:
        AllLobsterDamageIncrease += amount;
        break;
        case Stat.Type.AllLobsterCriticalChanceIncrease:
        AllLobsterCriticalChanceIncrease += amount;
        break;
        case Stat.Type.AllLobsterCriticalDamageIncrease:
        AllLobsterCriticalDamageIncrease += amount;
        break;
        case Stat.Type.AllLobsterDodgeChanceIncrease:
        AllLobsterDodgeChanceIncrease += amount;
        break;
        case Stat.Type.AllLobsterSpeedIncrease:
        AllLobsterSpeedIncrease += amount;
        break;
        case Stat.Type.AllLobsterSpecialThornDamage:
        AllLobsterSpecialThornDamage += amount;
        break;
        case Stat.Type.AllLobsterSpecialBossDamage:
        AllLobsterSpecialBossDamage += amount;
        break;
        case Stat.Type.AllLobsterEvolutionBonusDamageIncrease:
        AllLobsterEvolutionBonusDamageIncrease += amount;
        break;
        case Stat.Type.AllLobsterCrystalBonusDamageIncrease:
        AllLobsterCrystalBonusDamageIncrease += amount;
        break;
        case Stat.Type.AllLobsterCrystalSetDamageMultiplierIncrease:
        AllLobsterCrystalSetDamageMultiplierIncrease += amount;
        break;

        case Stat.Type.GoldDropped:
        GoldDropped += amount;
        break;
        case Stat.Type.MonsterGoldBoost:
        MonsterGoldBoost += amount;
        break;
        case Stat.Type.ExtraPlayerCreature:
        ExtraPlayerCreature += amount;
        break;
        case Stat.Type.ExtraAutoCreature:
        ExtraAutoCreature += amount;
        break;
        case Stat.Type.AllAutoCreatureDamageIncrease:
        AllAutoCreatureDamageIncrease += amount;
        break;
        case Stat.Type.AllAutoCreatureDamageVsBoss:
        AllAutoCreatureDamageVsBoss += amount;
        break;
        case Stat.Type.ConstantDamageToMonster:
        ConstantDamageToMonster += amount;
        break;
        case Stat.Type.AllAutoCreatureSkillDamageIncrease:
        AllAutoCreatureSkillDamageIncrease += amount;
        break;
        case Stat.Type.AllCreatureSkillDamageIncrease:
        AllCreatureSkillDamageIncrease += amount;
        break;
        case Stat.Type.AllCreatureSkillSpeedIncrease:
        AllCreatureSkillSpeedIncrease += amount;
        break;
        case Stat.Type.AllAutoCreatureSpawnSpeedIncrease:
        AllAutoCreatureSpawnSpeedIncrease += amount;
        break;
        case Stat.Type.AllPlayerCreatureSkillDamageIncrease:
        AllPlayerCreatureSkillDamageIncrease += amount;
        break;
        case Stat.Type.AllPlayerCreatureBonusFromAutoDamage:
        AllPlayerCreatureBonusFromAutoDamage += amount;
        break;
        case Stat.Type.AllAutoCreatureSkillSpeedIncrease:
        AllAutoCreatureSkillSpeedIncrease += amount;
        break;
        
        case Stat.Type.SkillNukeCooldownReduce:
        SkillNukeCooldownReduce += amount;
        break;
        case Stat.Type.SkillAutoSpawnCooldownReduce:
        SkillAutoSpawnCooldownReduce += amount;
        break;
        case Stat.Type.SkillCriticalCooldownReduce:
        SkillCriticalCooldownReduce += amount;
        break;
        case Stat.Type.SkillExtraAutoCooldownReduce:
        SkillExtraAutoCooldownReduce += amount;
        break;
        case Stat.Type.SkillExtraPlayerCooldownReduce:
        SkillExtraPlayerCooldownReduce += amount;
        break;
        case Stat.Type.SkillGoldCooldownReduce:
        SkillGoldCooldownReduce += amount;
        break;
        case Stat.Type.SkillAutoSpawnDurationIncrease:
        SkillAutoSpawnDurationIncrease += amount;
        break;
        case Stat.Type.SkillCriticalDurationIncrease:
        SkillCriticalDurationIncrease += amount;
        break;
        case Stat.Type.SkillExtraAutoDurationIncrease:
        SkillExtraAutoDurationIncrease += amount;
        break;
        case Stat.Type.SkillExtraPlayerDurationIncrease:
        SkillExtraPlayerDurationIncrease += amount;
        break;
        case Stat.Type.SkillGoldAmountIncrease:
        SkillGoldAmountIncrease += amount;
        break;

        case Stat.Type.AllCreatureArtifactDamageIncrease:
        AllCreatureArtifactDamageIncrease += amount;
        break;
        case Stat.Type.AllKrillArtifactDamageIncrease:
        AllKrillArtifactDamageIncrease += amount;
        break;
        case Stat.Type.AllCrabArtifactDamageIncrease:
        AllCrabArtifactDamageIncrease += amount;
        break;
        case Stat.Type.AllLobsterArtifactDamageIncrease:
        AllLobsterArtifactDamageIncrease += amount;
        break;
        case Stat.Type.AllPlayerCreatureArtifactDamageIncrease:
        AllPlayerCreatureArtifactDamageIncrease += amount;
        break;
        case Stat.Type.AllAutoCreatureArtifactDamageIncrease:
        AllAutoCreatureArtifactDamageIncrease += amount;
        break;

        case Stat.Type.BossMonsterGoldDroppedIncrease:
        BossMonsterGoldDroppedIncrease += amount;
        break;
        case Stat.Type.NormalMonsterGoldDroppedIncrease:
        NormalMonsterGoldDroppedIncrease += amount;
        break;
        case Stat.Type.AllGoldReceivedIncrease:
        AllGoldReceivedIncrease += amount;
        break;
        case Stat.Type.GoldenMonsterChanceIncrease:
        GoldenMonsterChanceIncrease += amount;
        break;
        case Stat.Type.GoldenMonsterGoldDroppedIncrease:
        GoldenMonsterGoldDroppedIncrease += amount;
        break;
        case Stat.Type.DoubleFairyChanceIncrease:
        DoubleFairyChanceIncrease += amount;
        break;
        case Stat.Type.FairyIntervalReduce:
        FairyIntervalReduce += amount;
        break;
        case Stat.Type.RelicsDroppedIncrease:
        RelicsDroppedIncrease += amount;
        break;
        case Stat.Type.ProgressDistanceReduced:
        ProgressDistanceReduced += amount;
        break;
        case Stat.Type.UpgradeCostReduce:
        UpgradeCostReduce += amount;
        break;
        case Stat.Type.PrestigeStartProgress:
        PrestigeStartProgress += amount;
        break;
        case Stat.Type.BossHealthReduce:
        BossHealthReduce += amount;
        break;

        case Stat.Type.BossTimerSpeedReduce:
        BossTimerSpeedReduce += amount;
        break;
        case Stat.Type.BossTimeIncrease:
        BossTimeIncrease += amount;
        break;

        case Stat.Type.BubbleShieldOn:
        BubbleShieldOn += amount;
        break;
        case Stat.Type.AutoBubbleShieldOn:
        AutoBubbleShieldOn += amount;
        break;
        case Stat.Type.AllAutoCreatureCriticalExtraDamage:
        AllAutoCreatureCriticalExtraDamage += amount;
        break;
        case Stat.Type.SpawnedPlayerCreatureSpeedIncrease:
        SpawnedPlayerCreatureSpeedIncrease += amount;
        break;

        case Stat.Type.AllAmethystSkillTreeDamageIncrease:
        AllAmethystSkillTreeDamageIncrease += amount;
        break;
        case Stat.Type.AllEmeraldSkillTreeDamageIncrease:
        AllEmeraldSkillTreeDamageIncrease += amount;
        break;
        case Stat.Type.AllGarnetSkillTreeDamageIncrease:
        AllGarnetSkillTreeDamageIncrease += amount;
        break;
        case Stat.Type.AllCreatureSkillTreeDamageIncrease:
        AllCreatureSkillTreeDamageIncrease += amount;
        break;
        case Stat.Type.SkillTreeGoldDropIncrease:
        SkillTreeGoldDropIncrease += amount;
        break;
        case Stat.Type.SkillTreeIdleGoldIncrease:
        SkillTreeIdleGoldIncrease += amount;
        break;
        case Stat.Type.EvolveRelicIncrease:
        EvolveRelicIncrease += amount;
        break;
        case Stat.Type.PrestigeRelicByArtifactCount:
        PrestigeRelicByArtifactCount += amount;
        break;
        case Stat.Type.ArtifactSetRelicIncrease:
        ArtifactSetRelicIncrease += amount;
        break;
        case Stat.Type.CrystalDamageIncrease:
        CrystalDamageIncrease += amount;
        break;
        case Stat.Type.ArtifactDamageIncrease:
        ArtifactDamageIncrease += amount;
        break;

        case Stat.Type.FairySkillDurationIncrease:
        FairySkillDurationIncrease += amount;
        break;
        case Stat.Type.BossDropPearlChance:
        BossDropPearlChance += amount;
        break;
        case Stat.Type.MonsterDeathSpeedBoost:
        MonsterDeathSpeedBoost += amount;
        break;
        case Stat.Type.SkillNukeEnhance:
        SkillNukeEnhance += amount;
        break;
        case Stat.Type.SkillAutoSpawnEnhance:
        SkillAutoSpawnEnhance += amount;
        break;
        case Stat.Type.SkillCriticalEnhance:
        SkillCriticalEnhance += amount;
        break;
        case Stat.Type.SkillExtraAutoEnhance:
        SkillExtraAutoEnhance += amount;
        break;
        case Stat.Type.SkillExtraPlayerEnhance:
        SkillExtraPlayerEnhance += amount;
        break;
        case Stat.Type.SkillGoldEnhance:
        SkillGoldEnhance += amount;
        break;
        case Stat.Type.GoldenBossMonsterChance:
        GoldenBossMonsterChance += amount;
        break;
        case Stat.Type.ExplodingFairy:
        ExplodingFairy += amount;
        break;
        case Stat.Type.TreasureBlueFairy:
        TreasureBlueFairy += amount;
        break;
        case Stat.Type.PlayerUniqueCreature:
        PlayerUniqueCreature += amount;
        break;
        case Stat.Type.AutoUniqueCreature:
        AutoUniqueCreature += amount;
        break;

        case Stat.Type.SpikyVines:
        SpikyVines += amount;
        break;

        case Stat.Type.AmethystSpecialSkillSpawnOnTap:
        AmethystSpecialSkillSpawnOnTap += amount;
        break;

        case Stat.Type.EmeraldSpecialSkillGoldOnCritical:
        EmeraldSpecialSkillGoldOnCritical += amount;
        break;

        case Stat.Type.GarnetSpecialSkillDamageOnDodge:
        GarnetSpecialSkillDamageOnDodge += amount;
        break;

        //Elysian Badge
        case Stat.Type.EvolutionGildLevels:
        EvolutionGildLevels += amount;
        break;

        case Stat.Type.SpecialCreatureSkillTreeDamageIncrease:
        SpecialCreatureSkillTreeDamageIncrease += amount;
        break;

        case Stat.Type.KingMountCreature:
        KingMountCreature += amount;
        break;

        case Stat.Type.CustomCreatureDamageIncrease:
        CustomCreatureDamageIncrease += amount;
        break;
        case Stat.Type.CustomCreatureCriticalChanceIncrease:
        CustomCreatureCriticalChanceIncrease += amount;
        break;
        case Stat.Type.CustomCreatureCriticalDamageIncrease:
        CustomCreatureCriticalDamageIncrease += amount;
        break;
        case Stat.Type.CustomCreatureDodgeChanceIncrease:
        CustomCreatureDodgeChanceIncrease += amount;
        break;
        case Stat.Type.CustomCreatureSpeedIncrease:
        CustomCreatureSpeedIncrease += amount;
        break;

        case Stat.Type.CoopEXPMultiplier:
        CoopEXPMultiplier += amount;
        break;
        case Stat.Type.CoopAllyEXPMultiplier:
        CoopAllyEXPMultiplier += amount;
        break;

        case Stat.Type.CustomCreatureSkillDamageIncrease:
        CustomCreatureSkillDamageIncrease += amount;
        break;
        case Stat.Type.CustomCreatureSkillSpeedIncrease:
        CustomCreatureSkillSpeedIncrease += amount;
        break;
        case Stat.Type.ExtraCustomCreature:
        ExtraCustomCreature += amount;
        break;
        case Stat.Type.CustomCreatureBubbleShield:
        CustomCreatureBubbleShield += amount;
        break;
        case Stat.Type.CustomCreatureDodgeDamage:
        CustomCreatureDodgeDamage += amount;
        break;
        case Stat.Type.CustomCreatureBoost:
        CustomCreatureBoost += amount;
        break;

        case Stat.Type.AllyCustomCreatureDamageIncrease:
        AllyCustomCreatureDamageIncrease += amount;
        break;
        case Stat.Type.CustomCreatureDamageVsBoss:
        CustomCreatureDamageVsBoss += amount;
        break;
        case Stat.Type.CustomCreatureAutoSpawn:
        CustomCreatureAutoSpawn += amount;
        break;

        //Coop Stat Type
        case Stat.Type.ContributionExpRewardIncrease:
        ContributionExpRewardIncrease += amount;
        break;
        case Stat.Type.BodyPartsAllCreatureDamageIncrease:
        BodyPartsAllCreatureDamageIncrease += amount;
        break;
        case Stat.Type.LegPartsAllCreatureDamageIncrease:
        LegPartsAllCreatureDamageIncrease += amount;
        break;
        case Stat.Type.LClawPartsAllCreatureDamageIncrease:
        LClawPartsAllCreatureDamageIncrease += amount;
        break;
        case Stat.Type.RClawPartsAllCreatureDamageIncrease:
        RClawPartsAllCreatureDamageIncrease += amount;
        break;
        case Stat.Type.TapperCrabDurationIncrease:
        TapperCrabDurationIncrease += amount;
        break;
        case Stat.Type.EvmevanCrabSpawnSpeedIncrease:
        EvmevanCrabSpawnSpeedIncrease += amount;
        break;
        case Stat.Type.CoopTimerAndCostReduction:
        CoopTimerAndCostReduction += amount;
        break;

        //Coop Skill Stat Type
        case Stat.Type.IdleAutoAdvanceProgress:
        IdleAutoAdvanceProgress += amount;
        break;
        case Stat.Type.PearlDropsFromFairies:
        PearlDropsFromFairies += amount;
        break;
        case Stat.Type.GoldenRayGoldBoost:
        GoldenRayGoldBoost += amount;
        break;
        case Stat.Type.SkillActiveCreatureDamageBuff:
        SkillActiveCreatureDamageBuff += amount;
        break;
        case Stat.Type.ActivatedSkillCount:
        ActivatedSkillCount += amount;
        break;
        
        //Kingsmount Type
        case Stat.Type.KingMountSkillCooldownReduce:
        KingMountSkillCooldownReduce += amount;
        break;
        case Stat.Type.KingMountSkillDurationIncrease:
        KingMountSkillDurationIncrease += amount;
        break;
        case Stat.Type.KingMountDamageIncrease:
        KingMountDamageIncrease += amount;
        break;
        case Stat.Type.KingMountLaserCount:
        KingMountLaserIncrease += amount;
        break;
        

        //Bless Type
        case Stat.Type.AllCreatureMonthlySkillDamageIncrease:
        AllCreatureMonthlySkillDamageIncrease += amount;
        break;
        case Stat.Type.AllAmethystMonthlySkillDamageIncrease:
        AllAmethystMonthlySkillDamageIncrease += amount;
        break;
        case Stat.Type.AllEmeraldMonthlySkillDamageIncrease:
        AllEmeraldMonthlySkillDamageIncrease += amount;
        break;
        case Stat.Type.AllGarnetMonthlySkillDamageIncrease:
        AllGarnetMonthlySkillDamageIncrease += amount;
        break;

        //Monthly Bless Stat
        case Stat.Type.MonthlySkillGoldDroppedIncrease:
        MonthlySkillGoldDroppedIncrease += amount;
        break;

        case Stat.Type.MidasBonus:
        MidasBonus += amount;
        break;
        case Stat.Type.TournamentLeap:
        TournamentLeap += amount;
        break;
        case Stat.Type.TournamentMastery:
        TournamentMastery += amount;
        break;

        //Arena
        case Stat.Type.SkillActiveDurationUp:
        SkillDurationUp += amount;
        break;
        case Stat.Type.SkillActiveGoldUp:
        SkillActiveGoldUp += amount;
        break;
        case Stat.Type.LimitedBossPearlChance:
        LimitedBossPearlChance += amount;
        break;
        case Stat.Type.HonorBonus:
        HonorBonus += amount;
        break;
        case Stat.Type.EcdysisDnaBonus:
        EcdysisDnaBonus += amount;
        break;
        case Stat.Type.MemoryAllCreatureDmgUp:
        MemoryAllCreatureDmgUp += amount;
        break;
        case Stat.Type.MemoryGoldDropUp:
        MemoryGoldDropUp += amount;
        break;

        case Stat.Type.Tournament:
        Tournament += amount;
        break;

        case Stat.Type.SuperEcdysisDnaBonus:
        SuperEcdysisDnaBonus += amount;
        break;

        //Monthly Skill Artifact Type
        case Stat.Type.MonthlySkillCrystalDamageIncrease:
        MonthlySkillCrystalDamageIncrease += amount;
        break;
        case Stat.Type.MonthlySkillExtraFairyChance:
        MonthlySkillExtraFairyChance += amount;
        break;

        // Any type without a case lands here: no field changes, and false tells AddStat or
        // RemoveStat to leave statList and the event alone.
        default:
        success = false;
        break;
    }
    return success;
}

/// <summary>
/// Clears prestige-scoped bonuses in two passes. First, each applied Stat except MonsterGoldBoost
/// ones is removed through RemoveStat, which subtracts its amount and raises OnStatsChanged per
/// Stat. Then a fixed list of fields is set to zero with no event. For example, with statList
/// holding A (MonsterGoldBoost, 20), B (AllCreatureDamageIncrease, 30) and C
/// (CustomCreatureDamageIncrease, 5), C and then B are removed and A stays listed. MonsterGoldBoost
/// keeps 20, AllCreatureDamageIncrease ends at 0, and CustomCreatureDamageIncrease drops by 5 but
/// is not forced to zero.
/// </summary>
public void PrestigeReset()
{
    // Walks from the end because RemoveStat shortens the list. Removing index i shifts only later
    // entries, which are already visited; a forward index would skip the entry after each removal.
    for(int i = statList.Count - 1; i >= 0; i--)
        if (statList[i].type != Stat.Type.MonsterGoldBoost)
            RemoveStat(statList[i]);
    
    // Forced zeroing also wipes values that did not come from listed Stats, such as values set in
    // the inspector or written directly to these public fields. These totals therefore start from
    // 0 after a prestige, whatever their earlier base.
    AllCreatureDamageIncrease = 0;
    AllCreatureCriticalChanceIncrease = 0;
    AllCreatureCriticalDamageIncrease = 0;
    AllCreatureDodgeChanceIncrease = 0;
    AllCreatureSpeedIncrease = 0;
    AllCreatureDamageVsBoss = 0;

    AllCreatureBadgesBonusDamageIncrease = 0;
    AllCreatureCrystalFullSetDamageMultiplierIncrease = 0;

    AllKrillDamageIncrease = 0;
    AllKrillCriticalChanceIncrease = 0;
    AllKrillCriticalDamageIncrease = 0;
    AllKrillDodgeChanceIncrease = 0;
    AllKrillSpeedIncrease = 0;
    AllKrillSpecialDamageBySpeed = 0;
    AllKrillSpecialCriticalDamageByQueen = 0;
    AllKrillEvolutionBonusDamageIncrease = 0;
    AllKrillCrystalBonusDamageIncrease = 0;
    AllKrillCrystalSetDamageMultiplierIncrease = 0;

    AllCrabDamageIncrease = 0;
    AllCrabCriticalChanceIncrease = 0;
    AllCrabCriticalDamageIncrease = 0;
    AllCrabDodgeChanceIncrease = 0;
    AllCrabSpeedIncrease = 0;
    AllCrabSpecialSelfDestruct = 0;
    AllCrabSpecialGoldDropOnDeath = 0;
    AllCrabEvolutionBonusDamageIncrease = 0;
    AllCrabCrystalBonusDamageIncrease = 0;
    AllCrabCrystalSetDamageMultiplierIncrease = 0;

    AllLobsterDamageIncrease = 0;
    AllLobsterCriticalChanceIncrease = 0;
    AllLobsterCriticalDamageIncrease = 0;
    AllLobsterDodgeChanceIncrease = 0;
    AllLobsterSpeedIncrease = 0;
    AllLobsterSpecialThornDamage = 0;
    AllLobsterSpecialBossDamage = 0;
    AllLobsterEvolutionBonusDamageIncrease = 0;
    AllLobsterCrystalBonusDamageIncrease = 0;
    AllLobsterCrystalSetDamageMultiplierIncrease = 0;

    // MonsterGoldBoost is absent from this list, consistent with the loop keeping its Stats.
    // Zeroing it here would leave those Stats listed while the total read 0, and a later
    // RemoveStat of them would drive it negative.
    GoldDropped = 0;
    ExtraPlayerCreature = 0;
    ExtraAutoCreature = 0;
    ConstantDamageToMonster = 0;
    AllAutoCreatureDamageIncrease = 0;
    AllAutoCreatureDamageVsBoss = 0;
    AllAutoCreatureSpawnSpeedIncrease = 0;
    AllCreatureSkillDamageIncrease = 0;
    AllPlayerCreatureSkillDamageIncrease = 0;
    AllAutoCreatureSkillDamageIncrease = 0;
    AllCreatureSkillSpeedIncrease = 0;
    AllPlayerCreatureBonusFromAutoDamage = 0;
    AllAutoCreatureSkillSpeedIncrease = 0;
    SkillNukeCooldownReduce = 0;
    SkillAutoSpawnCooldownReduce = 0;
    SkillCriticalCooldownReduce = 0;
    SkillExtraAutoCooldownReduce = 0;
    SkillExtraPlayerCooldownReduce = 0;
    SkillGoldCooldownReduce = 0;
    SkillAutoSpawnDurationIncrease = 0;
    SkillCriticalDurationIncrease = 0;
    SkillExtraAutoDurationIncrease = 0;
    SkillExtraPlayerDurationIncrease = 0;
    SkillGoldAmountIncrease = 0;
    AllCreatureArtifactDamageIncrease = 0;
    AllKrillArtifactDamageIncrease = 0;
    AllCrabArtifactDamageIncrease = 0;
    AllLobsterArtifactDamageIncrease = 0;
    AllPlayerCreatureArtifactDamageIncrease = 0;
    AllAutoCreatureArtifactDamageIncrease = 0;

    BossMonsterGoldDroppedIncrease = 0;
    NormalMonsterGoldDroppedIncrease = 0;
    AllGoldReceivedIncrease = 0;
    GoldenMonsterChanceIncrease = 0;
    GoldenMonsterGoldDroppedIncrease = 0;
    DoubleFairyChanceIncrease = 0;
    FairyIntervalReduce = 0;
    RelicsDroppedIncrease = 0;
    ProgressDistanceReduced = 0;
    UpgradeCostReduce = 0;
    PrestigeStartProgress = 0;
    BossHealthReduce = 0;
    BossTimerSpeedReduce = 0;
    BossTimeIncrease = 0;

    BubbleShieldOn = 0;
    AutoBubbleShieldOn = 0;
    AllAutoCreatureCriticalExtraDamage = 0;
    SpawnedPlayerCreatureSpeedIncrease = 0;

    AllAmethystSkillTreeDamageIncrease = 0;
    AllEmeraldSkillTreeDamageIncrease = 0;
    AllGarnetSkillTreeDamageIncrease = 0;
    AllCreatureSkillTreeDamageIncrease = 0;
    SkillTreeGoldDropIncrease = 0;
    SkillTreeIdleGoldIncrease = 0;

    EvolveRelicIncrease = 0;
    PrestigeRelicByArtifactCount = 0;
    ArtifactSetRelicIncrease = 0;
    CrystalDamageIncrease = 0;
    ArtifactDamageIncrease = 0;

    FairySkillDurationIncrease = 0;
    BossDropPearlChance = 0;
    MonsterDeathSpeedBoost = 0;

    SkillNukeEnhance = 0;
    SkillAutoSpawnEnhance = 0;
    SkillCriticalEnhance = 0;
    SkillExtraAutoEnhance = 0;
    SkillExtraPlayerEnhance = 0;
    SkillGoldEnhance = 0;
    GoldenBossMonsterChance = 0;
    ExplodingFairy = 0;
    TreasureBlueFairy = 0;
    PlayerUniqueCreature = 0;
    AutoUniqueCreature = 0;
    SpikyVines = 0;
    AmethystSpecialSkillSpawnOnTap = 0;
    EmeraldSpecialSkillGoldOnCritical = 0;
    GarnetSpecialSkillDamageOnDodge = 0;
    EvolutionGildLevels = 0;
    SpecialCreatureSkillTreeDamageIncrease = 0;

    // No event fires for any zeroing above. Subscribers that cached values during the loop keep
    // the pre-zeroing numbers until some later AddStat or RemoveStat announces a change.
    ActivatedSkillCount = 0;
}

#endregion
}
