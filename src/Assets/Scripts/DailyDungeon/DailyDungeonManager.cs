using System;
using Newtonsoft.Json;

// One dungeon boss a day (server time). Fighting it is open until the day's boss is beaten.
public class DailyDungeonManager : MonoSingleton<DailyDungeonManager>, ISaveGameDataHandler
{
    [Serializable]
    public class Reward
    {
        public RewardItemData.RewardType Type;
        public int Amount;
    }

    DailyDungeonSaveData saveData = new DailyDungeonSaveData { BossHp = BigNumber.ZERO, LastFight = DateTime.MinValue };

    public bool IsBossDefeated
    {
        get
        {
            MigrateFromPlayerSystem();
            // Counts as beaten only when the last fight fell on today's server date and left the
            // boss at zero HP or below. Without synced server time nothing counts as beaten.
            return TimeManager.Instance.IsServerTimeSync && saveData.LastFight.Date == TimeManager.Instance.ServerUtcTime.Date
                && saveData.BossHp <= BigNumber.ZERO;
        }
    }

    public bool IsAvailable
    {
        get { return TimeManager.Instance.IsServerTimeSync && !IsBossDefeated; }
    }

    // The HP today's boss has left; a new day's boss is full
    public BigNumber BossHp
    {
        get
        {
            MigrateFromPlayerSystem();
            // A fight from an earlier day is ignored, and the boss gets full health for the
            // player's level.
            return saveData.LastFight.Date == TimeManager.Instance.ServerUtcTime.Date ? saveData.BossHp
                : FormulaCalculations.CalculateMonsterHealth(FormulaCalculations.GetLevelFromProgress(PlayerSystem.Instance.Progress), Monster.Type.DailyBoss);
        }
    }

    // The days the boss was beaten
    public int Days
    {
        get
        {
            MigrateFromPlayerSystem();
            return saveData.Days;
        }
    }

    public Reward Uncollected
    {
        get
        {
            MigrateFromPlayerSystem();
            return saveData.Uncollected;
        }
    }

    protected override void init()
    {
        // The save handler is registered only once.
        if (isInit)
        {
            return;
        }
        base.init();
        SaveGameSystem.Instance.RegisterSaveGameData("DailyDungeon", this);
    }

    // Older saves kept the daily dungeon in PlayerSystem: the day it was beaten, the streak and the reward.
    void MigrateFromPlayerSystem()
    {
        // Runs once per save data, because the flag is set before copying and is saved with the
        // data.
        if (saveData.Migrate)
        {
            return;
        }
        saveData.Migrate = true;
        // Old data is taken only when it is newer than the last fight this save holds.
        if (PlayerSystem.Instance.LastDailyDungeonDate > saveData.LastFight)
        {
            saveData.LastFight = PlayerSystem.Instance.LastDailyDungeonDate;
            saveData.BossHp = BigNumber.ZERO;
            saveData.Days = PlayerSystem.Instance.DailyDungeonDays;
            saveData.Uncollected = PlayerSystem.Instance.DailyDungeonReward;
        }
    }

    // A fight ends: the boss keeps its HP for today; beaten, it adds a day and leaves its gold (the daily boss's
    // multiple of a monster's) to collect
    public void EndFight(BigNumber bossHp)
    {
        MigrateFromPlayerSystem();
        saveData.LastFight = TimeManager.Instance.ServerUtcTime;
        saveData.BossHp = bossHp;
        if (bossHp <= BigNumber.ZERO)
        {
            saveData.Days++;
            // Amount holds a percent, not gold: a multiplier of 10 adds 1000 per win. Uncollected
            // wins add up, and the cast truncates.
            saveData.Uncollected = new Reward { Type = RewardItemData.RewardType.GoldByMonster, Amount = (saveData.Uncollected == null ? 0 : saveData.Uncollected.Amount) + (int)(FormulaSettings.Instance.monsterGoldVars.dailyBossGoldMultiplier * 100) };
        }
    }

    public RewardData CollectReward()
    {
        // The reward is cleared before it is paid, so it is handed out once.
        Reward reward = saveData.Uncollected;
        saveData.Uncollected = null;
        return MonoSingleton<RewardManager>.Instance.GiveReward(new RewardItemData { type = reward.Type, amount = reward.Amount });
    }

    public string GetSaveGameData()
    {
        return JsonConvert.SerializeObject(saveData);
    }

    public void LoadSaveGameData(int versionNumber, string dataString)
    {
        // A null result keeps the data already held.
        saveData = JsonConvert.DeserializeObject<DailyDungeonSaveData>(dataString) ?? saveData;
    }
}
