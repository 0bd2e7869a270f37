/*
 * Saved skill points, learned skill ints, per-skill upgrade levels and a free reset flag.
 */
using System.Collections.Generic;
public class SkillManagerSaveData
{
    public int Points;
    public List<int> LearnedSkills;
    public List<UpgradeSkillSaveData> UpgradeSkills;
    public bool FreeReset;
}

public class UpgradeSkillSaveData
{
    public int Id;
    public int Level;
}
