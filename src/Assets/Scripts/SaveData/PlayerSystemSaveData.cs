/*
 * Saved player state, plus the older PlayerSystemSaveData_v09 and PlayerSystemSaveData_v3_2_3
 * layouts and ParseFrom overloads that migrate them field by field. The v09 layout keeps gold as
 * double and relics as int, while v3_2_3 already has BigNumber gold but int relics. Both are
 * converted to BigNumber here. Lists such as CheatAttempts and PendingGift are assigned, so the
 * new object shares the old list instances.
 */
using System;
using System.Collections.Generic;
public class PlayerSystemSaveData
{
    public string Name;
    public BigNumber Gold = default(BigNumber);
    public bool Cheat;
    public List<string> CheatAttempts;
    public int Gem;
    public BigNumber Relics;
    public int Progress;
    public int Prestige;
    public DateTime LastLogin;
    public BigNumber OfflineGold = default(BigNumber);
    public DateTime LastDailyDgn;
    public int DailyDgnDays;
    public DateTime LastPrestige;
    public int AreaIndex;
    public GameManager.GameMode GameMode;
    public DailyDungeonManager.Reward DailyDgnReward;
    public DateTime BoostLastWatch;
    public int BoostCount;
    public DateTime Timestamp;
    public string CloudId;
    public DateTime EvmevanCrabOffer;
    public bool Paying;
    public List<GiftData> PendingGift;
    public DateTime GiftCheckDate;
    public int BurrowCrabCount;
    public bool PlayerLostCoopFragments;
    public bool PlayerGotCompensation;

    public PlayerSystemSaveData()
    {
    }

    /// <summary>
    /// GiftCheckDate, BurrowCrabCount, PlayerLostCoopFragments and PlayerGotCompensation have no
    /// v09 counterpart and keep their defaults; v09's DailyDgnLvl and DailyDgnBossGenDate are
    /// dropped.
    /// </summary>
    public void ParseFrom(PlayerSystemSaveData_v09 oldSaveData)
    {
        Name = oldSaveData.Name;
        Cheat = oldSaveData.Cheat;
        CheatAttempts = oldSaveData.CheatAttempts;
        // Gold and OfflineGold were doubles and Relics an int, so each goes through the matching
        // BigNumber constructor.
        Gold = new BigNumber(oldSaveData.Gold);
        Gem = oldSaveData.Gem;
        Relics = new BigNumber(oldSaveData.Relics);
        Progress = oldSaveData.Progress;
        Prestige = oldSaveData.Prestige;
        LastLogin = oldSaveData.LastLogin;
        OfflineGold = new BigNumber(oldSaveData.OfflineGold);
        LastDailyDgn = oldSaveData.LastDailyDgn;
        DailyDgnDays = oldSaveData.DailyDgnDays;
        LastPrestige = oldSaveData.LastPrestige;
        AreaIndex = oldSaveData.AreaIndex;
        // GameMode and DailyDgnReward have the same types in both layouts, so they are assigned
        // directly.
        GameMode = oldSaveData.GameMode;
        DailyDgnReward = oldSaveData.DailyDgnReward;
        BoostLastWatch = oldSaveData.BoostLastWatch;
        BoostCount = oldSaveData.BoostCount;
        Timestamp = oldSaveData.Timestamp;
        CloudId = oldSaveData.CloudId;
        EvmevanCrabOffer = oldSaveData.EvmevanCrabOffer;
        Paying = oldSaveData.Paying;
        PendingGift = oldSaveData.PendingGift;
    }

    /// <summary>
    /// This layout differs only in Relics, which is an int here; every field is copied, and the
    /// relic count is converted to BigNumber.
    /// </summary>
    public void ParseFrom(PlayerSystemSaveData_v3_2_3 oldSaveData)
    {
        Name = oldSaveData.Name;
        Cheat = oldSaveData.Cheat;
        CheatAttempts = oldSaveData.CheatAttempts;
        Gold = new BigNumber(oldSaveData.Gold);
        Gem = oldSaveData.Gem;
        Relics = new BigNumber(oldSaveData.Relics);
        Progress = oldSaveData.Progress;
        Prestige = oldSaveData.Prestige;
        LastLogin = oldSaveData.LastLogin;
        OfflineGold = new BigNumber(oldSaveData.OfflineGold);
        LastDailyDgn = oldSaveData.LastDailyDgn;
        DailyDgnDays = oldSaveData.DailyDgnDays;
        LastPrestige = oldSaveData.LastPrestige;
        AreaIndex = oldSaveData.AreaIndex;
        GameMode = oldSaveData.GameMode;
        DailyDgnReward = oldSaveData.DailyDgnReward;
        BoostLastWatch = oldSaveData.BoostLastWatch;
        BoostCount = oldSaveData.BoostCount;
        Timestamp = oldSaveData.Timestamp;
        CloudId = oldSaveData.CloudId;
        EvmevanCrabOffer = oldSaveData.EvmevanCrabOffer;
        Paying = oldSaveData.Paying;
        PendingGift = oldSaveData.PendingGift;
        GiftCheckDate = oldSaveData.GiftCheckDate;
        BurrowCrabCount = oldSaveData.BurrowCrabCount;
        PlayerLostCoopFragments = oldSaveData.PlayerLostCoopFragments;
        PlayerGotCompensation = oldSaveData.PlayerGotCompensation;
    }
}

/// <summary>
/// Older save layout, identical to the current one except for the int Relics field.
/// </summary>
public class PlayerSystemSaveData_v3_2_3
{
    public string Name;
    public BigNumber Gold = default(BigNumber);
    public bool Cheat;
    public List<string> CheatAttempts;
    public int Gem;
    public int Relics;
    public int Progress;
    public int Prestige;
    public DateTime LastLogin;
    public BigNumber OfflineGold = default(BigNumber);
    public DateTime LastDailyDgn;
    public int DailyDgnDays;
    public DateTime LastPrestige;
    public int AreaIndex;
    public GameManager.GameMode GameMode;
    public DailyDungeonManager.Reward DailyDgnReward;
    public DateTime BoostLastWatch;
    public int BoostCount;
    public DateTime Timestamp;
    public string CloudId;
    public DateTime EvmevanCrabOffer;
    public bool Paying;
    public List<GiftData> PendingGift;
    public DateTime GiftCheckDate;
    public int BurrowCrabCount;
    public bool PlayerLostCoopFragments;
    public bool PlayerGotCompensation;
}

/// <summary>
/// Older layout with double gold, int relics and two daily dungeon fields that the current layout
/// drops; it lacks the gift check, burrow crab and coop compensation fields.
/// </summary>
public class PlayerSystemSaveData_v09
{
    public string Name;
    public double Gold;
    public bool Cheat;
    public List<string> CheatAttempts;
    public int Gem;
    public int Relics;
    public int Progress;
    public int Prestige;
    public DateTime LastLogin;
    public double OfflineGold;
    public DateTime LastDailyDgn;
    public int DailyDgnDays;
    public int DailyDgnLvl;
    public DateTime LastPrestige;
    public int AreaIndex;
    public GameManager.GameMode GameMode;
    public DateTime DailyDgnBossGenDate;
    public DailyDungeonManager.Reward DailyDgnReward;
    public DateTime BoostLastWatch;
    public int BoostCount;
    public DateTime Timestamp;
    public string CloudId;
    public DateTime EvmevanCrabOffer;
    public bool Paying;
    public List<GiftData> PendingGift;
}
