/*
 * Saved achievement data: an int per string key, and a tournament count.
 */
using System.Collections.Generic;
public class AchievementsSaveData
{
    public Dictionary<string, int> Achievements;
    public int Tournaments;
}
