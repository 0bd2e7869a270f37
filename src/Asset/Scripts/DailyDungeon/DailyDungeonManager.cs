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
            return TimeManager.Instance.IsServerTimeSync && saveData.LastFight.Date == TimeManager.Instance.ServerUtcTime.Date
                && saveData.BossHp <= BigNumber.ZERO;
        }
    }

    public bool IsAvailable
    {
        get { return TimeManager.Instance.IsServerTimeSync && !IsBossDefeated; }
    }

    protected override void init()
    {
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
        if (saveData.Migrate)
        {
            return;
        }
        saveData.Migrate = true;
        if (PlayerSystem.Instance.LastDailyDungeonDate > saveData.LastFight)
        {
            saveData.LastFight = PlayerSystem.Instance.LastDailyDungeonDate;
            saveData.BossHp = BigNumber.ZERO;
            saveData.Days = PlayerSystem.Instance.DailyDungeonDays;
            saveData.Uncollected = PlayerSystem.Instance.DailyDungeonReward;
        }
    }

    public string GetSaveGameData()
    {
        return JsonConvert.SerializeObject(saveData);
    }

    public void LoadSaveGameData(int versionNumber, string dataString)
    {
        saveData = JsonConvert.DeserializeObject<DailyDungeonSaveData>(dataString) ?? saveData;
    }
}
