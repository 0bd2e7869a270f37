using Newtonsoft.Json;

// The King Mount of the monthly event: once awakened the player owns it until the month's event ends.
public class KingMountManager : MonoSingleton<KingMountManager>, ISaveGameDataHandler
{
    KingMountManagerSaveData saveData = new KingMountManagerSaveData();

    Stat kingMountStat = new Stat(Stat.Type.KingMountCreature, 0);

    public bool HasKingMount
    {
        get { return saveData.KingMount && saveData.EventId == GetMonthlyEventId(); }
    }

    // It awakens once the month's points have been collected, while none is owned
    public bool CanAwaken
    {
        get { return MonoSingleton<MonthlySkillManager>.Instance.MonthlyCollectedSkillPoints > 0 && !HasKingMount; }
    }

    protected override void init()
    {
        if (isInit)
        {
            return;
        }
        base.init();
        SaveGameSystem.Instance.RegisterSaveGameData("KingMount", this);
    }

    public void AwakenKingMount()
    {
        if (CanAwaken)
        {
            saveData = new KingMountManagerSaveData { EventId = GetMonthlyEventId(), KingMount = true };
            UpdateStat();
        }
    }

    public void RemoveStat()
    {
        MonoSingleton<GlobalStatSystem>.Instance.RemoveStat(kingMountStat);
    }

    // The owned mount's stat; each change lets the HUD's Ancient Scarab button tell whether the mount can be awakened
    public void UpdateStat()
    {
        RemoveStat();
        kingMountStat = new Stat(Stat.Type.KingMountCreature, HasKingMount ? 1 : 0);
        MonoSingleton<GlobalStatSystem>.Instance.AddStat(kingMountStat);
    }

    string GetMonthlyEventId()
    {
        return MonoSingleton<EventsManager>.Instance.GetEventByEventCode("MONTHLY").GetEventId(TimeManager.Instance.ServerUtcTime);
    }

    public string GetSaveGameData()
    {
        return JsonConvert.SerializeObject(saveData);
    }

    public void LoadSaveGameData(int versionNumber, string dataString)
    {
        saveData = JsonConvert.DeserializeObject<KingMountManagerSaveData>(dataString) ?? new KingMountManagerSaveData();
    }
}
