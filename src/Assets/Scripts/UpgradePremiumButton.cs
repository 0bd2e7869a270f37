using UnityEngine;

// A pearl upgrade button: its label, the pearl cost and, in its stats part, the current and the next level's values.
public class UpgradePremiumButton : ToggleSpriteButton
{
    public tk2dTextMesh upgradeText;
    public IconText pearlText;
    public GameObject statsPart;
    public tk2dTextMesh currentStatText;
    public tk2dTextMesh nextStatText;

    public void ShowStatsPart(bool show)
    {
        statsPart.SetActive(show);
    }

    public void UpdateCurrentStatText(string currLvDesc)
    {
        currentStatText.SetText(currLvDesc);
    }

    public void UpdateNextStatText(string nextLvDesc)
    {
        nextStatText.SetText(nextLvDesc);
    }

    public void UpdatePearlText(int currLvPearlCost)
    {
        // The int is shown as plain digits, with no number formatting.
        pearlText.SetText(currLvPearlCost.ToString(), true, false);
    }
}
