// The main mission of an idol quest: complete its sub-missions.
public class ActiveMainMission : MissionManager.Mission
{
    public IdolQuestManager.IdolQuests MissionObjective;

    public ActiveMainMission(IdolQuestManager.IdolQuests missionObjective, int subMissionCount)
        : base(MissionManager.Objective.Clicks, new int[] { subMissionCount })
    {
        MissionObjective = missionObjective;
    }
}
