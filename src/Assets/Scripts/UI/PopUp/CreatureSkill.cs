/*
 * A serializable skill record: name key, level needed, icon sprite name and the stat it grants.
 * The sprite name is derived as "icon_" plus the key only in the three-argument constructor. The
 * parameterless constructor leaves every field to serialized data.
 */
using System;

[Serializable]
public class CreatureSkill
{
    public string nameKey;
    public int levelRequirement;
    public string activeSpriteName;
    public StatBonus statBonus;

    public CreatureSkill()
    {
    }

    public CreatureSkill(string nameKey, int levelRequirement, StatBonus statBonus)
    {
        this.nameKey = nameKey;
        this.levelRequirement = levelRequirement;
        this.statBonus = statBonus;
        activeSpriteName = "icon_" + nameKey;
    }

    /// <summary>
    /// Looked up in the Game sheet on each read; a missing key comes back as the key itself.
    /// </summary>
    public string Name
    {
        get { return Evmevan.Language.Get(nameKey, "Game"); }
    }

    public tk2dSpriteData activeSprite
    {
        get { return CreatureSettings.Instance.GetSprite(activeSpriteName); }
    }
}
