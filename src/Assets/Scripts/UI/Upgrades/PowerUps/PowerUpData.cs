using System;

// The numbers and texts of one power-up (times in seconds)
[Serializable]
public class PowerUpData
{
    public string nameKey = "";
    public string descriptionKey = "";
    public string iconSpriteName = "";
    public int unlockLevelRequirement;
    public float duration = 30f;
    public float cooldown = 600f;
    public int talentLevelRequirement = 10;
    public SelectedTalentData[] talents = new SelectedTalentData[0];
}
