using System;

// A claw or legs part: its sprite on the assembled crab.
[Serializable]
public class PartSettings : CustomCreaturePartSettings
{
    public string spriteName;

    public PartSettings()
    {
    }

    /// <summary>
    /// Sprite and icon names come from the key: key "x" gives "part_x" and "icon_part_x".
    /// </summary>
    public PartSettings(string key, Rarity rarity, StatBonus bonus)
    {
        this.key = key;
        this.rarity = rarity;
        statBonus.Add(bonus);
        spriteName = "part_" + key;
        uiIconSpriteName = "icon_part_" + key;
    }

    public tk2dSpriteData sprite
    {
        get { return CreatureSettings.Instance.GetSprite(spriteName); }
    }
}
