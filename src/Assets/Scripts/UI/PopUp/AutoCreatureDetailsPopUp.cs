using UnityEngine;

/// <summary>
/// Detail view for one creature slot. Skill rows are rebuilt from the prefab each time it is shown.
/// </summary>
public class AutoCreatureDetailsPopUp : PopUp
{
    /// <summary>
    /// Vertical spacing between skill rows. Row i sits at y = -150 * i, so the third row is at
    /// -300.
    /// </summary>
    private const float SKILL_ITEM_GAP = 150f;

    public tk2dTextMesh nameText;
    public tk2dTextMesh descriptionText;
    public tk2dBaseSprite iconSprite;
    public tk2dTextMesh familyText;
    public tk2dTextMesh levelText;
    public tk2dTextMesh damageText;
    public tk2dTextMesh critRateText;
    public tk2dTextMesh critDamageText;
    public tk2dTextMesh dodgeText;
    public tk2dTextMesh speedText;
    

    public GameObject skillItemPrefab;
    public Transform skillItemContainer;
    public GameObject normalIconFrame;
    public GameObject evolvedIconFrame;
    private AutoCreatureSlot currentCreatureSlot;

    /// <summary>
    /// Must be set before showing, because PrepareBeforeShowPopUp reads the slot without a null
    /// check.
    /// </summary>
    public void SetCreatureSlot(AutoCreatureSlot slot)
    {
        this.currentCreatureSlot = slot;
    }

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();

        this.iconSprite.SetSprite(this.currentCreatureSlot.CreatureThumbnailSprite);
        this.nameText.SetText(this.currentCreatureSlot.CreatureName);
        this.descriptionText.SetText(this.currentCreatureSlot.CreatureDescription);
        this.familyText.SetText(this.currentCreatureSlot.CreatureFamilyNameColored);
        this.levelText.SetText(string.Format(Evmevan.Language.Get("ui_textformat_level_colored", "Game"),
                                            this.currentCreatureSlot.Level,
                                            MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor.ToTk2dTextColorCode(),
                                            Color.white.ToTk2dTextColorCode()
                                            ));

        this.damageText.SetText(string.Format(Evmevan.Language.Get("ui_textformat_dps_colored", "Game"),
                                             this.currentCreatureSlot.FinalDPS.ToGameDisplayString(),
                                             MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor2.ToTk2dTextColorCode(),
                                             Color.white.ToTk2dTextColorCode()
                                             ));

        // Chance values are printed as they are with a percent sign, so 25 shows as "25%".
        string percentageText = "{0}%";
        this.critRateText.SetText(string.Format(percentageText, this.currentCreatureSlot.FinalCriticalChance));
        this.critDamageText.SetText(string.Format("x{0}", this.currentCreatureSlot.FinalCriticalDamageMultiplier));
        this.dodgeText.SetText(string.Format(percentageText, this.currentCreatureSlot.FinalDodgeChance));
        // Speed is rounded to a whole number, so 12.6 shows as 13.
        this.speedText.SetText(Mathf.RoundToInt(this.currentCreatureSlot.FinalSpeed).ToString());

        // Old rows are removed first; otherwise each showing would stack another set of rows.
        skillItemContainer.ClearChildren();
        for (int i = 0; i < this.currentCreatureSlot.CreatureSkills.Length; i++)
        {
            GameObject skillItem = Instantiate(this.skillItemPrefab);
            skillItem.transform.SetParent(skillItemContainer);
            skillItem.transform.localPosition = new Vector3(0f, i * -SKILL_ITEM_GAP, 0f);

            // update skill info
            AutoCreatureDetailsPopUpSkillItem skillItemComponent = skillItem.GetComponent<AutoCreatureDetailsPopUpSkillItem>();
            skillItemComponent.UpdateName(this.currentCreatureSlot.CreatureSkills[i].Name);
            skillItemComponent.UpdateDescription(this.currentCreatureSlot.CreatureSkills[i].statBonus.GetDescription(false, true));
            skillItemComponent.UpdateIcon(this.currentCreatureSlot.CreatureSkills[i].activeSprite);
            if (!this.currentCreatureSlot.IsEvolved)
            {
                skillItemComponent.UpdateSkillLevel(this.currentCreatureSlot.CreatureSkills[i].levelRequirement);
            }
            else
            {
                // if creature is evolved, the skills will take effect on higher level.
                skillItemComponent.UpdateSkillLevel(this.currentCreatureSlot.CreatureSkills[i].levelRequirement + this.currentCreatureSlot.EvolveLevel);
            }


            // The first CurrentSkillUnlock skills are shown active. With 2, rows 0 and 1 are
            // active and the rest are inactive.
            if (this.currentCreatureSlot.CurrentSkillUnlock > i)      // enable
            {
                skillItemComponent.SetActive(true);
            }
            else    // disable
            {
                skillItemComponent.SetActive(false);
            }
        }

        // Queen Evolution Item
        GameObject evolutionSkillItem = Instantiate(this.skillItemPrefab);
        evolutionSkillItem.transform.SetParent(skillItemContainer);
        // The evolution row goes one gap below the last skill. With 3 skills it sits at y = -450.
        evolutionSkillItem.transform.localPosition = new Vector3(0f, this.currentCreatureSlot.CreatureSkills.Length * -SKILL_ITEM_GAP, 0f);
        AutoCreatureDetailsPopUpSkillItem evolutionSkillItemComponent = evolutionSkillItem.GetComponent<AutoCreatureDetailsPopUpSkillItem>();
        evolutionSkillItemComponent.UpdateName(Evmevan.Language.Get("ui_text_queenevolution", "Game"));
        evolutionSkillItemComponent.UpdateDescription(Evmevan.Language.Get("ui_text_queenevolution_desc", "Game"));
        evolutionSkillItemComponent.UpdateIcon(MonoSingleton<SpriteSettingManager>.Instance.uiQueenEvolutionSprite);
        // The evolution row is labelled with EvolveLevel, the same offset added to skill levels
        // once evolved.
        evolutionSkillItemComponent.UpdateSkillLevel(this.currentCreatureSlot.EvolveLevel);
        // Evolved state drives both the evolution row and which icon frame is visible.
        if (this.currentCreatureSlot.IsEvolved)
        {
            evolutionSkillItemComponent.SetActive(true);
            this.normalIconFrame.SetActive(false);
            this.evolvedIconFrame.SetActive(true);
        }
        else
        {
            evolutionSkillItemComponent.SetActive(false);
            this.normalIconFrame.SetActive(true);
            this.evolvedIconFrame.SetActive(false);
        }
    }

    /// <summary>
    /// Families other than the three listed return an empty string.
    /// </summary>
    private string GetCreatureFamilyText(Creature.Family family)
    {
        switch(family)
        {
            case Creature.Family.Krill:
                return string.Format(Evmevan.Language.Get("ui_textformat_family1_colored", "Game"),
                                    MonoSingleton<ColorSettingManager>.Instance.uiTextCrabFamily1Color.ToTk2dTextColorCode(),
                                    Color.white.ToTk2dTextColorCode()
                                    );

            case Creature.Family.Crab:
                return string.Format(Evmevan.Language.Get("ui_textformat_family2_colored", "Game"),
                                    MonoSingleton<ColorSettingManager>.Instance.uiTextCrabFamily2Color.ToTk2dTextColorCode(),
                                    Color.white.ToTk2dTextColorCode()
                                    );

            case Creature.Family.Lobster:
                return string.Format(Evmevan.Language.Get("ui_textformat_family3_colored", "Game"),
                                    MonoSingleton<ColorSettingManager>.Instance.uiTextCrabFamily3Color.ToTk2dTextColorCode(),
                                    Color.white.ToTk2dTextColorCode()
                                    );
        }

        return string.Empty;
    }

    /// <summary>
    /// The close button passes false to HideReceiveRewardEffect, while the overlay click passes
    /// true.
    /// </summary>
    protected override void CloseButtonClickHandler()
    {
        base.CloseButtonClickHandler();

        MonoSingleton<UIManager>.Instance.HideReceiveRewardEffect(false);
    }

    protected override void OverlayClickHandler()
    {
        base.OverlayClickHandler();

        MonoSingleton<UIManager>.Instance.HideReceiveRewardEffect(true);
    }

    private void DelayedTutorial(PopUp popUp)
    {
        // Unsubscribes first, so one subscription triggers the tutorial only once.
        OnPopUpHidden -= DelayedTutorial;

        MonoSingleton<GameManager>.Instance.TriggerTutorial();
    }
}
