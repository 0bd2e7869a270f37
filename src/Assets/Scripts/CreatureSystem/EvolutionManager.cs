/*
 * Records, per evolved creature's shortKey, how often it was reached, and saves these records
 * under "Evolution". GetEvolutionCreatureInfo creates an empty record for any unknown key. Reads
 * therefore also add entries, which are saved with the rest.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

public class EvolutionManager : MonoSingleton<EvolutionManager>, ISaveGameDataHandler
{
    private Dictionary<string, EvolutionCreatureInfo> evolutions = new Dictionary<string, EvolutionCreatureInfo>();

    protected override void init()
    {
        // The guard makes registration with SaveGameSystem happen only once.
        if (isInit)
            return;

        base.init();
        SaveGameSystem.Instance.RegisterSaveGameData("Evolution", this);
    }

    public EvolutionCreatureInfo GetEvolutionCreatureInfo(string shortKey)
    {
        EvolutionCreatureInfo info;
        if (!evolutions.TryGetValue(shortKey, out info))
        {
            info = new EvolutionCreatureInfo();
            // The new record is stored, so later changes made through the returned object persist.
            evolutions[shortKey] = info;
        }

        return info;
    }

    public void RecordEvolution(int slotIndex, EvolutionData newEvolution)
    {
        EvolutionCreatureInfo info = GetEvolutionCreatureInfo(newEvolution.creatureData.shortKey);
        // isNew is true only when this is the first time (count was 0 before the increment); a
        // second evolution into the same creature clears it.
        info.isNew = info.count == 0;
        info.count++;
    }

    public string GetSaveGameData()
    {
        EvolutionManagerSaveData saveData = new EvolutionManagerSaveData();
        saveData.Evolutions = new Dictionary<string, EvolutionSaveData>();
        foreach (KeyValuePair<string, EvolutionCreatureInfo> pair in evolutions)
        {
            // Each record is copied into a save entry carrying its count, new flag and gild level.
            saveData.Evolutions[pair.Key] = new EvolutionSaveData { Count = pair.Value.count, New = pair.Value.isNew, GildLevel = pair.Value.gildLevel };
        }

        return JsonConvert.SerializeObject(saveData);
    }

    public void LoadSaveGameData(int versionNumber, string dataString)
    {
        // Clearing first means null or missing data leaves no records, rather than keeping the old
        // ones.
        evolutions.Clear();
        EvolutionManagerSaveData saveData = JsonConvert.DeserializeObject<EvolutionManagerSaveData>(dataString);
        if (saveData == null || saveData.Evolutions == null)
            return;

        foreach (KeyValuePair<string, EvolutionSaveData> pair in saveData.Evolutions)
        {
            evolutions[pair.Key] = new EvolutionCreatureInfo { count = pair.Value.Count, isNew = pair.Value.New, gildLevel = pair.Value.GildLevel };
        }
    }
}
