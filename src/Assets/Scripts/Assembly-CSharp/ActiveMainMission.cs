// The main mission of an idol quest: complete its sub-missions.
public class ActiveMainMission : MissionManager.Mission
{
    public IdolQuestManager.IdolQuests IdolQuest;

    /// <summary>
    /// Tracked as a Clicks objective whose single target is the number of sub-missions.
    /// </summary>
    public ActiveMainMission(IdolQuestManager.IdolQuests idolQuest, int subMissionCount)
        : base(MissionManager.Objective.Clicks, new int[] { subMissionCount })
    {
        IdolQuest = idolQuest;
    }
}
