/*
 * Holds the player's skill point balance and saves it, with the learned and upgraded skill lists,
 * under the "Skill" save key. Changes to the balance go through AddSkillPoints, which keeps it at
 * zero or above and fires the update event.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

// The skill points the player collects, spent in the skill tree.
public class SkillManager : MonoSingleton<SkillManager>, ISaveGameDataHandler
{
    public int SkillPoints { get; private set; }

    public event Action OnSkillPointsUpdated;

    private SkillManagerSaveData skillTreeData = new SkillManagerSaveData();

    protected override void init()
    {
        if (isInit)
        {
            return;
        }
        base.init();

        MonoSingleton<SaveGameSystem>.Instance.RegisterSaveGameData("Skill", this);
    }

    public void AddSkillPoints(int skillPointBonus)
    {
        // The balance is clamped at zero: with 5 points, a bonus of -8 leaves 0, not -3.
        SkillPoints = Math.Max(0, SkillPoints + skillPointBonus);
        if (OnSkillPointsUpdated != null)
            OnSkillPointsUpdated();
    }

    public string GetSaveGameData()
    {
        skillTreeData.Points = SkillPoints;
        return JsonConvert.SerializeObject(skillTreeData);
    }

    public void LoadSaveGameData(int versionNumber, string dataString)
    {
        skillTreeData = JsonConvert.DeserializeObject<SkillManagerSaveData>(dataString);
        skillTreeData.LearnedSkills = skillTreeData.LearnedSkills ?? new List<int>();
        skillTreeData.UpgradeSkills = skillTreeData.UpgradeSkills ?? new List<UpgradeSkillSaveData>();
        // The balance is reset first so that the loaded total replaces the current one instead of
        // adding to it, and AddSkillPoints then fires the update event.
        SkillPoints = 0;
        AddSkillPoints(skillTreeData.Points);
    }
}
