/// <summary>
/// Saved statistics, held as a single string in AllTimeData.
/// </summary>
public class StatisticsSaveData
{
    public string AllTimeData;
}
