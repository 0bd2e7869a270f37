using UnityEngine;
using Evmevan;

// Details of a skill: its level and description, and its talents, one of which is chosen at the talent level
public class PowerUpDetailsPopUp : PopUp
{
    public tk2dSprite powerUpIcon;
    public tk2dTextMesh nameText;
    public tk2dTextMesh descriptionText;
    public tk2dTextMesh levelText;
    public SpriteButton[] talentButtons;
    public tk2dTextMesh[] talentTexts;

    private PowerUp currentPowerUp;

    public override bool Init()
    {
        if (base.Init())
        {
            for (int i = 0; i < talentButtons.Length; i++)
            {
                int talentIndex = i;
                talentButtons[i].OnClick += () => TalentButtonClickHandler(talentIndex);
            }
            return true;
        }
        return false;
    }

    public void SetPowerUp(PowerUp powerUp)
    {
        currentPowerUp = powerUp;
    }

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();
        UpdateDisplay();
    }

    private void UpdateDisplay()
    {
        powerUpIcon.SetSprite(currentPowerUp.SelectedTalentIndex == -1 ? currentPowerUp.IconSprite : currentPowerUp.SelectedTalentData.iconSprite);
        nameText.SetText(currentPowerUp.Name);
        descriptionText.SetText(currentPowerUp.GetFormattedShortDescription());
        levelText.SetText(string.Format(Language.Get("ui_textformat_level_colored", "Game"), currentPowerUp.level,
            MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor.ToTk2dTextColorCode(), Color.white.ToTk2dTextColorCode()));

        SelectedTalentData[] talents = currentPowerUp.powerUpData.talents;
        for (int i = 0; i < talentButtons.Length; i++)
        {
            bool hasTalent = i < talents.Length;
            talentButtons[i].gameObject.SetActive(hasTalent);
            talentTexts[i].gameObject.SetActive(hasTalent);
            if (!hasTalent)
                continue;

            talentTexts[i].SetText(Language.Get(talents[i].nameKey, "Game") + "\n" + Language.Get(talents[i].descriptionKey, "Game"));
            talentButtons[i].IsEnabled = currentPowerUp.IsTalentRequirementMet || currentPowerUp.SelectedTalentIndex == i;
        }
    }

    private void TalentButtonClickHandler(int talentIndex)
    {
        if (currentPowerUp != null && currentPowerUp.IsTalentRequirementMet)
        {
            currentPowerUp.ChooseTalent(talentIndex);
            UpdateDisplay();
            MonoSingleton<GameManager>.Instance.SaveGame(false);
        }
    }
}
