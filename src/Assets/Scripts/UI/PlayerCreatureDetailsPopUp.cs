/*
 * Shows a creature slot's icon, name, level and final stats, plus an evolution status. The status
 * reads maxed when there is no next tier, prompts a choice once the requirement is met, and
 * otherwise shows the required level. Evolution buttons appear only while the requirement is met,
 * one per choice of the next tier. A click evolves through PlayerCreatureSystem and redraws.
 * SetCreatureSlot must be called before the popup shows.
 */
using UnityEngine;

// A crab family's details; once the crabs reach the next tier's level, one evolution choice can be picked.
public class PlayerCreatureDetailsPopUp : PopUp
{
    public tk2dBaseSprite iconSprite;
    public tk2dTextMesh nameText;
    public tk2dTextMesh levelText;
    public tk2dTextMesh damageText;
    public tk2dTextMesh critRateText;
    public tk2dTextMesh critDamageText;
    public tk2dTextMesh dodgeText;
    public tk2dTextMesh speedText;
    public tk2dTextMesh evolutionText;
    public SpriteButton[] evolveButtons;
    public tk2dTextMesh[] evolveChoiceTexts;

    private PlayerCreatureSlot currentCreatureSlot;

    public override bool Init()
    {
        if (base.Init())
        {
            for (int i = 0; i < evolveButtons.Length; i++)
            {
                // A per-iteration copy, so each lambda keeps its own index.
                int choice = i;
                evolveButtons[i].OnClick += () => EvolveButtonClickHandler(choice);
            }

            return true;
        }

        return false;
    }

    public void SetCreatureSlot(PlayerCreatureSlot slot)
    {
        currentCreatureSlot = slot;
    }

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();
        UpdateDisplay();
    }

    private void UpdateDisplay()
    {
        PlayerCreatureSlot slot = currentCreatureSlot;
        iconSprite.SetSprite(slot.CreatureThumbnailSprite);
        nameText.SetText(slot.CreatureName);
        // The format takes the level plus two tk2d color codes: the highlight color and white.
        levelText.SetText(string.Format(Evmevan.Language.Get("ui_textformat_level_colored", "Game"), slot.Level,
            MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor.ToTk2dTextColorCode(), Color.white.ToTk2dTextColorCode()));
        damageText.SetText(slot.FinalDamage.ToGameDisplayString());
        critRateText.SetText(string.Format("{0}%", slot.FinalCriticalChance));
        // Critical damage is held in percent and shown as a multiplier, so 250 reads x2.5.
        critDamageText.SetText(string.Format("x{0}", slot.FinalCriticalDamage / 100f));
        dodgeText.SetText(string.Format("{0}%", slot.FinalDodgeChance));
        speedText.SetText(Mathf.RoundToInt(slot.FinalSpeed).ToString());

        NextEvolutionTierData tier = slot.NextEvolutionTierData;
        if (tier == null)
            evolutionText.SetText(Evmevan.Language.Get("ui_text_evolution_max", "Game"));
        else if (slot.IsEvolveRequirementMet)
            evolutionText.SetText(Evmevan.Language.Get("ui_text_evolution_choose", "Game"));
        else
            evolutionText.SetText(string.Format(Evmevan.Language.Get("ui_textformat_evolution_level", "Game"), tier.levelRequirement));

        for (int i = 0; i < evolveButtons.Length; i++)
        {
            // The short-circuit && reads tier only when IsEvolveRequirementMet is true.
            bool isChoice = slot.IsEvolveRequirementMet && i < tier.evolutionChoices.Length;
            evolveButtons[i].gameObject.SetActive(isChoice);
            // A button without a matching text slot still shows; only its text is left alone.
            if (i < evolveChoiceTexts.Length)
                evolveChoiceTexts[i].gameObject.SetActive(isChoice);
            if (isChoice && i < evolveChoiceTexts.Length)
            {
                CreatureData choice = tier.evolutionChoices[i].creatureData;
                evolveChoiceTexts[i].SetText(Evmevan.Language.Get(choice.NameKey, "Game"));
            }
        }
    }

    private void EvolveButtonClickHandler(int choice)
    {
        // The requirement is checked again on click, so a tap with no slot or before the crab
        // qualifies does nothing.
        if (currentCreatureSlot == null || !currentCreatureSlot.IsEvolveRequirementMet)
            return;

        PlayerCreatureSystem.Instance.Evolve(currentCreatureSlot, choice);
        // Redraws so the new tier's status and choices replace the ones just used.
        UpdateDisplay();
    }
}
