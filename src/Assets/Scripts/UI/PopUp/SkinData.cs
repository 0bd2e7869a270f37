/*
 * Serializable skin record holding a key and a cost; its thumbnail name is "skin_" plus the key,
 * looked up through CreatureSettings on every read.
 */
using System;

[Serializable]
public class SkinData
{
    public string key;
    public int cost;
    public string upgradeThumbnailName;

    public SkinData()
    {
    }

    public SkinData(string key, int cost)
    {
        this.key = key;
        this.cost = cost;
        upgradeThumbnailName = "skin_" + key;
    }

    public tk2dSpriteData upgradeThumbnail
    {
        get { return CreatureSettings.Instance.GetSprite(upgradeThumbnailName); }
    }
}
