// The skill a queen learns next, with the level it needs (skills need EvolveLevel more once evolved).
public class NextCreatureSkill
{
    public CreatureSkill Skill { get; private set; }
    public int LevelRequirement { get; private set; }

    public NextCreatureSkill(CreatureSkill skill, int levelRequirement)
    {
        Skill = skill;
        LevelRequirement = levelRequirement;
    }

    public string Name
    {
        get { return Skill.Name; }
    }
}
