// A gold upgrade button of a list row: its cost, the "upgrade" (or "unlock") label, a second line with the gain, and
// how many levels one click buys.
public class UpgradeButton : ToggleSpriteButton
{
    public IconText goldText;
    public tk2dTextMesh upgradeText;
    public tk2dTextMesh buttonText2;
    public tk2dTextMesh unlockText;
    public int upgradeLevels = 1;

    public void HideButtonText2()
    {
        buttonText2.gameObject.SetActive(false);
    }

    public void ShowButtonText2()
    {
        buttonText2.gameObject.SetActive(true);
    }

    public void ShowUnlockText()
    {
        unlockText.gameObject.SetActive(true);
        upgradeText.gameObject.SetActive(false);
    }

    public void ShowUpgradeText()
    {
        unlockText.gameObject.SetActive(false);
        upgradeText.gameObject.SetActive(true);
    }

    public void UpdateButtonText2(string text)
    {
        buttonText2.SetText(text);
    }

    public void UpdateGoldText(BigNumber goldCost)
    {
        goldText.SetText(goldCost.ToGameDisplayString(), true, false);
    }
}
