using System;
using System.Collections.Generic;

// A part of the custom crab, as the chests give it.
[Serializable]
public class CustomCreaturePartSettings
{
    public enum Rarity
    {
        Common,
        Rare,
        Legendary,
    }

    public string key;
    public Rarity rarity;
    public List<StatBonus> statBonus = new List<StatBonus>();
    public string uiIconSpriteName;

    public tk2dSpriteData uiIconSprite
    {
        get { return CreatureSettings.Instance.GetSprite(uiIconSpriteName); }
    }
}
