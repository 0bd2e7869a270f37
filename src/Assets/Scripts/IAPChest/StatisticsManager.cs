/*
 * Keeps all-time statistics in a dictionary keyed by type and saves them under the "Statistics"
 * save key. Each update either adds to the stored value or keeps the larger of the old and new
 * values, chosen by the type's name. The dictionary is serialized to a JSON string, which is then
 * wrapped in the save record.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

// All-time statistics: the accumulated ones add up, the highest ones keep the best value.
public class StatisticsManager : MonoSingleton<StatisticsManager>, ISaveGameDataHandler
{
    public enum AllTimeStatisticsType
    {
        AccumulatedSkillPointsCollected,
        HighestCoopLevelDefeated,
        HighestCoopLevelUnlocked,
        AccumulatedQueenSkillsLearned,
        AccumulatedChestsRewarded,
        AccumulatedEventChestsRewarded,
    }

    private Dictionary<AllTimeStatisticsType, int> allTimeStatistics = new Dictionary<AllTimeStatisticsType, int>();

    protected override void init()
    {
        if (isInit)
        {
            return;
        }
        base.init();

        MonoSingleton<SaveGameSystem>.Instance.RegisterSaveGameData("Statistics", this);
    }

    public int GetStatistic(StatisticsManager.AllTimeStatisticsType type)
    {
        int value;
        // A type that was never updated is missing from the dictionary, and TryGetValue leaves
        // value at 0.
        allTimeStatistics.TryGetValue(type, out value);
        return value;
    }

    public void UpdateStatistic(StatisticsManager.AllTimeStatisticsType type, int value)
    {
        // A name starting with "Highest" keeps a maximum: stored 12 and an update of 9 stays 12.
        // Other types accumulate, so 12 and 9 become 21.
        if (type.ToString().StartsWith("Highest"))
        {
            allTimeStatistics[type] = Math.Max(GetStatistic(type), value);
        }
        else
        {
            allTimeStatistics[type] = GetStatistic(type) + value;
        }
    }

    public string GetSaveGameData()
    {
        StatisticsSaveData saveData = new StatisticsSaveData();
        saveData.AllTimeData = JsonConvert.SerializeObject(allTimeStatistics);
        return JsonConvert.SerializeObject(saveData);
    }

    public void LoadSaveGameData(int versionNumber, string dataString)
    {
        StatisticsSaveData saveData = JsonConvert.DeserializeObject<StatisticsSaveData>(dataString);
        // An empty or null inner string loads as no statistics, so every type reads 0.
        allTimeStatistics = string.IsNullOrEmpty(saveData.AllTimeData)
            ? new Dictionary<AllTimeStatisticsType, int>()
            : JsonConvert.DeserializeObject<Dictionary<AllTimeStatisticsType, int>>(saveData.AllTimeData);
    }
}
