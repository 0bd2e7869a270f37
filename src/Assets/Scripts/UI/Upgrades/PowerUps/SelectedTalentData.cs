using System;

// A talent that a power-up can take once it reaches its talent level
[Serializable]
public class SelectedTalentData
{
    public string nameKey = "";
    public string descriptionKey = "";
    public string iconSpriteName = "";

    public tk2dSpriteData iconSprite
    {
        get { return PowerUpManager.Instance.GetSpriteData(iconSpriteName); }
    }
}
