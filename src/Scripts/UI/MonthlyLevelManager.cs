/*
 * Keeps the player's monthly level in save data stamped with a monthly event id, saved under
 * "MonthlyLevel". On Start the saved id is compared with the id the MONTHLY event gives for the
 * current server time. A mismatch replaces the data with level 1 under the new id, and OnInit
 * fires either way.
 */
using System;
using Newtonsoft.Json;

// The player's level in the monthly event; a new month starts again at level 1.
public class MonthlyLevelManager : MonoSingleton<MonthlyLevelManager>, ISaveGameDataHandler
{
    MonthlyLevelSystemSaveData saveData = new MonthlyLevelSystemSaveData { Level = 1 };

    public event Action OnInit;

    protected override void init()
    {
        if (isInit)
        {
            return;
        }
        base.init();
        SaveGameSystem.Instance.RegisterSaveGameData("MonthlyLevel", this);
    }

    void Start()
    {
        string eventId = MonoSingleton<EventsManager>.Instance.GetEventByEventCode("MONTHLY").GetEventId(TimeManager.Instance.ServerUtcTime);
        if (saveData.EventId != eventId)
        {
            saveData = new MonthlyLevelSystemSaveData { EventId = eventId, Level = 1 };
        }
        if (OnInit != null)
        {
            OnInit();
        }
    }

    public string GetSaveGameData()
    {
        return JsonConvert.SerializeObject(saveData);
    }

    public void LoadSaveGameData(int versionNumber, string dataString)
    {
        // A null result from deserialising keeps the current data.
        saveData = JsonConvert.DeserializeObject<MonthlyLevelSystemSaveData>(dataString) ?? saveData;
    }
}
