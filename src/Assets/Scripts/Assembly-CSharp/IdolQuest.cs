/*
 * An idol quest has one single-target sub-mission per target and a main mission that needs as many
 * steps as there are targets. AddProgress passes progress to the sub-missions whose objective
 * matches, until the main mission is complete. Each completed sub-mission step adds one to the
 * main mission and raises OnSubMissionTargetComplete. When the main mission becomes complete,
 * IdolQuestManager completes the quest. Save and load copy each mission's data.
 */
using System;

public class IdolQuest : IdolEventMissionQuest
{
    public IdolQuestManager.IdolQuests idolQuest;

    public event Action OnSubMissionTargetComplete;

    /// <summary>
    /// objectives must hold at least as many entries as targets.
    /// </summary>
    public IdolQuest(IdolQuestManager.IdolQuests idolQuest, MissionManager.Objective[] objectives, int[] targets)
    {
        this.idolQuest = idolQuest;
        MainMission = new ActiveMainMission(idolQuest, targets.Length);
        SubMissions = new MissionManager.Mission[targets.Length];
        for (int i = 0; i < targets.Length; i++)
        {
            SubMissions[i] = new MissionManager.Mission(objectives[i], new int[] { targets[i] });
            SubMissions[i].OnStepComplete += SubMissionStepCompleteHandler;
        }
    }

    public void AddProgress(MissionManager.Objective objective, int amount)
    {
        if (MainMission.IsMissionComplete)
        {
            return;
        }
        foreach (MissionManager.Mission subMission in SubMissions)
        {
            // Every sub-mission with this objective gets the amount, not just the first.
            if (subMission.objective == objective)
            {
                subMission.AddProgress(amount);
            }
        }
    }

    void SubMissionStepCompleteHandler()
    {
        MainMission.AddProgress(1);
        if (OnSubMissionTargetComplete != null)
        {
            OnSubMissionTargetComplete();
        }
        if (MainMission.IsMissionComplete)
        {
            MonoSingleton<IdolQuestManager>.Instance.CompleteIdolQuest(idolQuest);
        }
    }

    public IdolQuestSaveData GetSaveData()
    {
        IdolQuestSaveData saveData = new IdolQuestSaveData { MainMission = MainMission.GetSaveData(), SubMissions = new MissionSaveData[SubMissions.Length] };
        for (int i = 0; i < SubMissions.Length; i++)
        {
            saveData.SubMissions[i] = SubMissions[i].GetSaveData();
        }
        return saveData;
    }

    public void Load(IdolQuestSaveData saveData)
    {
        if (saveData == null)
        {
            return;
        }
        MainMission.Load(saveData.MainMission);
        // Only the indices present in both the missions and the save are loaded. The rest keep
        // their fresh state.
        for (int i = 0; i < SubMissions.Length && i < saveData.SubMissions.Length; i++)
        {
            SubMissions[i].Load(saveData.SubMissions[i]);
        }
    }
}
