/*
 * Fills a popup from the power-up passed to SetPowerUp, which must be set before showing because
 * the redraw reads it without a null check. Showing redraws the icon, the texts and the talent
 * rows. Clicking a talent row chooses that talent, redraws and saves the game.
 */
using UnityEngine;
using Evmevan;

// Details of a skill: its level and description, and its talents, one of which is chosen at the talent level
public class PowerUpDetailsPopUp : PopUp
{
    public tk2dSprite powerUpIcon;
    public tk2dTextMesh nameText;
    public tk2dTextMesh descriptionText;
    public tk2dTextMesh levelText;
    public PowerUpTalentChoiceItem[] talentItems;

    private PowerUp currentPowerUp;

    public override bool Init()
    {
        if (base.Init())
        {
            // Every talent row reports to this one handler, which finds its row again from the
            // clicked item.
            foreach (PowerUpTalentChoiceItem talentItem in talentItems)
            {
                talentItem.UiItem.OnClickUIItem += TalentItemClickHandler;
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
        // A SelectedTalentIndex of -1 means no talent is chosen yet, so the power-up's own icon
        // shows; otherwise the chosen talent's icon replaces it.
        powerUpIcon.SetSprite(currentPowerUp.SelectedTalentIndex == -1 ? currentPowerUp.IconSprite : currentPowerUp.SelectedTalentData.iconSprite);
        nameText.SetText(currentPowerUp.Name);
        descriptionText.SetText(currentPowerUp.GetFormattedShortDescription());
        levelText.SetText(string.Format(Language.Get("ui_textformat_level_colored", "Game"), currentPowerUp.level,
            MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor.ToTk2dTextColorCode(), Color.white.ToTk2dTextColorCode()));

        SelectedTalentData[] talents = currentPowerUp.powerUpData.talents;
        for (int i = 0; i < talentItems.Length; i++)
        {
            PowerUpTalentChoiceItem talentItem = talentItems[i];
            // Rows beyond the talent count are hidden: with three rows and two talents, row 2 is
            // hidden.
            talentItem.gameObject.SetActive(i < talents.Length);
            if (i >= talents.Length)
                continue;

            talentItem.talentId = i;
            talentItem.UpdateNameText(Language.Get(talents[i].nameKey, "Game"));
            talentItem.UpdateDescriptionText(Language.Get(talents[i].descriptionKey, "Game"));
            talentItem.UpdateIconSprite(talents[i].iconSprite);
            // Until the requirement is met, only the already chosen talent, if there is one, looks
            // enabled.
            talentItem.IsEnabled = currentPowerUp.IsTalentRequirementMet || currentPowerUp.SelectedTalentIndex == i;
        }
    }

    private void TalentItemClickHandler(tk2dUIItem uiItem)
    {
        PowerUpTalentChoiceItem talentItem = uiItem.GetComponent<PowerUpTalentChoiceItem>();
        // The requirement is checked again here, so while it is unmet even the enabled chosen row
        // does nothing when clicked.
        if (currentPowerUp != null && currentPowerUp.IsTalentRequirementMet && talentItem.IsEnabled)
        {
            currentPowerUp.ChooseTalent(talentItem.talentId);
            UpdateDisplay();
            MonoSingleton<GameManager>.Instance.SaveGame(false);
        }
    }
}
