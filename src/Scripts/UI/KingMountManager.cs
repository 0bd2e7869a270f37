using Newtonsoft.Json;

// The King Mount of the monthly event: once awakened the player owns it until the month's event ends.
public class KingMountManager : MonoSingleton<KingMountManager>, ISaveGameDataHandler
{
    KingMountManagerSaveData saveData = new KingMountManagerSaveData();

    public bool HasKingMount
    {
        get { return saveData.KingMount && saveData.EventId == GetMonthlyEventId(); }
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
