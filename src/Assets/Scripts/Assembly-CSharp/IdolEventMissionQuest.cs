/// <summary>
/// Pairs a main mission with its sub-missions. SubMissionCompletionCount counts the completed
/// sub-missions; an empty array gives 0.
/// </summary>
public class IdolEventMissionQuest
{
    public ActiveMainMission MainMission;
    public MissionManager.Mission[] SubMissions;

    public int SubMissionCompletionCount
    {
        get
        {
            int count = 0;
            foreach (MissionManager.Mission subMission in SubMissions)
            {
                if (subMission.IsMissionComplete)
                {
                    count++;
                }
            }
            return count;
        }
    }
}
