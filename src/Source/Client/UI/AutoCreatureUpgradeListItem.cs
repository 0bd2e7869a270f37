/*
 * Drives one row of an auto creature upgrade list. The row binds to an AutoCreatureSlot and shows
 * its name, level, DPS, thumbnail, skill icons and digging state. It also offers upgrade, learn
 * skill and evolve buttons, priced against the displayed gold. Init wires UI clicks, gold updates
 * and the polling helper's update and late-update callbacks once, and AssignCreatureSlot then
 * subscribes to the slot's events. Slot and gold events only raise dirty flags, and
 * LateUpdateHandler redraws the flagged parts, so several events in one frame cost one refresh. A
 * double click or long press on the upgrade button opens extra multi-level buttons, which hide
 * again once extraButtonVisibleTime seconds pass without a click.
 */
using System;
using DG.Tweening;
using UnityEngine;
using Debug = UnityEngine.Debug;

public class AutoCreatureUpgradeListItem : MonoBehaviour
{
    public AutoCreatureUpgradeList parentList;

    public tk2dUILayout uiLayout;

    public tk2dUIItem listItem;

    public ToggleSprite backgroundToggleSprite;

    public ToggleSprite frameToggleSprite;

    public GameObject normalFrameObject;

    public GameObject evolvedFrameObject;

    public tk2dUILayout creatureIconLayout;

    public tk2dTextMesh nameText;

    public tk2dTextMesh levelText;

    public tk2dTextMesh familyText;

    public tk2dTextMesh damageText;

    public tk2dSprite creatureThumbnailSprite;

    public UpgradeButton upgradeButton;

    public BuyButton learnSkillButton;

    public BuyButton evolveButton;

    public UpgradeButton[] extraUpgradeButtons;

    public Transform buttonsContainer;

    public GameObject extraUpgradeButtonsContainer;

    public GameObject skillIconPrefab;

    public Transform skillIconContainer;
    /// <summary>
    /// Icons are laid out left to right with a step of SKILL_ICON_SIZE + SKILL_ICON_SPACING, 58.2
    /// units, so icon i sits at x = i * 58.2 in the container.
    /// </summary>
    private const float SKILL_ICON_SIZE = 55.2f;
    private const float SKILL_ICON_SPACING = 3f;

    public tk2dTextMesh nextSkillText;

    public AlertIcon alertIcon;

    public tk2dUIItemEx upgradeButtonUiItemEx;

    /// <summary>
    /// Seconds the extra upgrade buttons stay open after the last upgrade click or after being
    /// opened.
    /// </summary>
    public float extraButtonVisibleTime = 3f;

    /// <summary>
    /// Starts far in the past so no earlier click counts as recent; only compared while the extra
    /// buttons are open.
    /// </summary>
    private float previousUpgradeButtonClickTime = -999f;

    /// <summary>
    /// Slot shown by this row, null until AssignCreatureSlot. Most update methods dereference it
    /// without a check, so a slot must be assigned before they run.
    /// </summary>
    private AutoCreatureSlot ownerSlot;

    /// <summary>
    /// False while the slot is locked; makes the thumbnail use its grayscale sprite.
    /// </summary>
    private bool isActive = true;

    /// <summary>
    /// One icon per creature skill plus one trailing evolution icon, rebuilt by
    /// ResetCreatureSkillIcons.
    /// </summary>
    private tk2dBaseSprite[] skillIcons;

    /// <summary>
    /// Dirty flags set by event handlers and cleared by the matching Update method when
    /// LateUpdateHandler runs it.
    /// </summary>
    private bool isCreatureStatInfoRequireUpdate;

    private bool isCreatureDisplayInfoRequireUpdate;

    private bool isButtonsRequireUpdate;

    /// <summary>
    /// Guards Init so handlers are subscribed only once; a second subscription would make every
    /// event fire its handler twice.
    /// </summary>
    private bool isInit;

    public tk2dBaseSprite diggingIndicatorSprite;

    public GameObject diggingAvailableSpriteObject;

    public GameObject diggingProgressSpriteObject;

    public GameObject diggingCompleteSpriteObject;

    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// Public methods also call Init, so the row works even if one is called before Awake has run.
    /// </summary>
    public void Init()
    {
        if (isInit) return;

        // The extra buttons start closed with the main buttons at z 0, the same state
        // UpdateHandler restores when the panel times out.
        extraUpgradeButtonsContainer.SetActive(false);
        buttonsContainer.SetLocalPositionZ(0);
        MonoSingleton<UIManager>.Instance.queenTabAlertIcon.AddChild(alertIcon);
        listItem.OnClickUIItem += ListItemClickHandler;
        upgradeButton.OnClickUIItem += UpgradeButtonClickHandler;
        learnSkillButton.OnClickUIItem += LearnSkillButtonClickHandler;
        evolveButton.OnClickUIItem += EvolveButtonClickHandler;
        upgradeButtonUiItemEx.OnDoubleClickUIItem += UpgradeButtonDoubleClickHandler;
        upgradeButtonUiItemEx.OnLongPressUIItem += UpgradeButtonLongPressHandler;

        // A gold change only marks the buttons dirty, because affordability decides which buttons
        // are enabled.
        PlayerSystem.Instance.OnDisplayedGoldUpdated += PlayerGoldUpdatedHandler;
        MonoSingleton<PollingHelper>.Instance.OnUpdate += UpdateHandler;
        MonoSingleton<PollingHelper>.Instance.OnLateUpdate += LateUpdateHandler;

        // Marks the buttons dirty once so the first late update draws them.
        PlayerGoldUpdatedHandler();

        // Extra buttons share the main click handler; each carries its own upgradeLevels, which
        // the handler reads from the clicked item.
        foreach (var button in extraUpgradeButtons)
        {
            button.OnClickUIItem += UpgradeButtonClickHandler;
        }

        isInit = true;
    }

    /// <summary>
    /// Removes this row from the singletons and the slot, which can outlive it. The readiness
    /// checks skip singletons that are not available.
    /// </summary>
    private void OnDestroy()
    {
        if (PlayerSystem.IsInstanceReady)
            PlayerSystem.Instance.OnDisplayedGoldUpdated -= PlayerGoldUpdatedHandler;
        if (MonoSingleton<PollingHelper>.isInstanceReady)
        {
            MonoSingleton<PollingHelper>.Instance.OnUpdate -= UpdateHandler;
            MonoSingleton<PollingHelper>.Instance.OnLateUpdate -= LateUpdateHandler;
        }
        if (ownerSlot != null)
        {
            ownerSlot.OnStatsRecalculated -= OwnerSlotStatsRecalculatedHandler;
            ownerSlot.OnUnlocked -= OwnerSlotUnlocked;
            ownerSlot.OnCreatureChanged -= OwnerSlotCreatureChangedHandler;
        }
    }

    /// <summary>
    /// this == null uses Unity's overloaded equality, which is true for a destroyed object. Such a
    /// row removes its own handler instead of touching destroyed fields.
    /// </summary>
    private void UpdateHandler()
    {
        if (this==null)
        {
            MonoSingleton<PollingHelper>.Instance.OnUpdate -= UpdateHandler;
            return;
        }
        if (extraUpgradeButtonsContainer.activeSelf)
        {
            // Example: with a last click at t = 10 and a visible time of 3, the panel closes on
            // the first frame where Time.time >= 13.
            if (previousUpgradeButtonClickTime + extraButtonVisibleTime <= Time.time)
            {
                extraUpgradeButtonsContainer.SetActive(false);
                buttonsContainer.SetLocalPositionZ(0);
            }
        }
    }

    private void LateUpdateHandler()
    {
        if (this==null)
        {
            MonoSingleton<PollingHelper>.Instance.OnLateUpdate -= LateUpdateHandler;
            return;
        }
        // Stats, then display info, then buttons. Display info can call SetActive, which changes
        // the upgrade button's text before the buttons are refreshed.
        if (isCreatureStatInfoRequireUpdate) UpdateCreatureStatInfo();
        if (isCreatureDisplayInfoRequireUpdate) UpdateCreatureDisplayInfo();
        if (isButtonsRequireUpdate) UpdateButtons();
    }

    private void OnEnable()
    {
        // Forces a button refresh on the next late update when the row is shown again.
        isButtonsRequireUpdate = true;
    }

    /// <summary>
    /// Drops the previous slot's handlers so a reused row stops reacting to its old slot, then
    /// redraws at once instead of waiting for the flags.
    /// </summary>
    public void AssignCreatureSlot(AutoCreatureSlot slot)
    {
        Init();
        if (ownerSlot != null)
        {
            ownerSlot.OnStatsRecalculated -= OwnerSlotStatsRecalculatedHandler;
            ownerSlot.OnUnlocked -= OwnerSlotUnlocked;
            ownerSlot.OnCreatureChanged -= OwnerSlotCreatureChangedHandler;
        }
        ownerSlot = slot;
        ownerSlot.OnStatsRecalculated += OwnerSlotStatsRecalculatedHandler;
        ownerSlot.OnUnlocked += OwnerSlotUnlocked;
        ownerSlot.OnCreatureChanged += OwnerSlotCreatureChangedHandler;
        UpdateCreatureStatInfo();
        UpdateCreatureDisplayInfo();
        UpdateButtons();
    }

    private void OwnerSlotDiggingStateChangedHandler(AutoCreatureSlot slot)
    {
    }

    private void OwnerSlotStatsRecalculatedHandler(CreatureSlot slot)
    {
        isCreatureStatInfoRequireUpdate = true;
    }

    private void OwnerSlotCreatureChangedHandler(CreatureSlot slot)
    {
        isCreatureDisplayInfoRequireUpdate = true;
    }

    /// <summary>
    /// An unlocked slot turns the row active and tells the spawn manager to start spawning for it.
    /// </summary>
    private void OwnerSlotUnlocked(CreatureSlot slot)
    {
        SetActive(true);
        MonoSingleton<CreatureSpawnManager>.Instance.UnlockAutoCreatureSpawn(ownerSlot);
    }

    public void UpdateCreatureStatInfo()
    {
        Init();
        UpdateLevelText(ownerSlot.Level);
        UpdateDamageText(ownerSlot.FinalDPS);

        isCreatureStatInfoRequireUpdate = false;
    }

    public void UpdateCreatureDisplayInfo()
    {
        Init();
        // The family name keeps its own colours, the rest switches to uiNameColor for " : name",
        // and a white code resets the colour at the end.
        var coloredName = $"{ownerSlot.CreatureFamilyNameColored}{MonoSingleton<ColorSettingManager>.Instance.uiNameColor.ToTk2dTextColorCode()} : {ownerSlot.CreatureName}{Color.white.ToTk2dTextColorCode()}";
        UpdateNameText(coloredName);
        UpdateCreatureThumbnail(ownerSlot.CreatureThumbnailSprite);
        if (!ownerSlot.IsEvolved)
        {
            normalFrameObject.SetActive(true);
            evolvedFrameObject.SetActive(false);
        }
        else
        {
            normalFrameObject.SetActive(false);
            evolvedFrameObject.SetActive(true);
        }
        // UpdateCreatureThumbnail above used the previous isActive; SetActive repeats it with the
        // current lock state, so the grayscale choice ends up right.
        SetActive(!ownerSlot.IsLocked);
        ResetCreatureSkillIcons(ownerSlot);
        
        isCreatureDisplayInfoRequireUpdate = false;
    }

    /// <summary>
    /// All three buttons get fresh prices first, then exactly one is shown. A met skill requirement
    /// wins over evolution, and the upgrade button shows only when neither is met.
    /// </summary>
    public void UpdateButtons()
    {
        Init();
        UpdateUpgradeButton(ownerSlot);
        UpdateLearnSkillButton(ownerSlot);
        UpdateEvolveButton(ownerSlot);
        if (ownerSlot.IsNextSkillRequirementMet)
        {
            evolveButton.gameObject.SetActive(false);
            learnSkillButton.gameObject.SetActive(true);
            upgradeButton.gameObject.SetActive(false);
        }
        else if (ownerSlot.IsEvolveRequirementMet)
        {
            evolveButton.gameObject.SetActive(true);
            learnSkillButton.gameObject.SetActive(false);
            upgradeButton.gameObject.SetActive(false);
        }
        else
        {
            evolveButton.gameObject.SetActive(false);
            learnSkillButton.gameObject.SetActive(false);
            upgradeButton.gameObject.SetActive(true);
        }

        isButtonsRequireUpdate = false;
    }

    public void UpdateNameText(string name)
    {
        nameText.SetText(name);
    }

    /// <summary>
    /// The localized format receives the level, the highlight colour code and a white reset code,
    /// and places them itself.
    /// </summary>
    public void UpdateLevelText(int level)
    {
        levelText.SetText(
            string.Format(Evmevan.Language.Get("ui_textformat_level_colored", "Game"), level.ToString(), MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor.ToTk2dTextColorCode(), Color.white.ToTk2dTextColorCode()));
    }

    public void UpdateFamilyText(string family)
    {
        familyText.SetText(family);
    }

    public void UpdateDamageText(BigNumber damage)
    {
        damageText.SetText(
            string.Format(Evmevan.Language.Get("ui_textformat_dps_colored", "Game"), damage.ToGameDisplayString(), MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor2.ToTk2dTextColorCode(), Color.white.ToTk2dTextColorCode()));
    }

    /// <summary>
    /// An inactive row looks up the sprite named with "_grayscale" appended in the same collection,
    /// so "foo" becomes "foo_grayscale"; that sprite must exist there.
    /// </summary>
    public void UpdateCreatureThumbnail(tk2dSpriteData spriteData)
    {
        if (isActive)
        {
            creatureThumbnailSprite.SetSprite(spriteData);
        }
        else
        {
            creatureThumbnailSprite.SetSprite(spriteData.Collection, spriteData.SpriteName + "_grayscale");
        }
    }

    /// <summary>
    /// Destroys the old icons and builds skills + 1 new ones. Example: with 3 skills, icons sit at
    /// x 0, 58.2 and 116.4, and the evolution icon is index 3 at x 174.6.
    /// </summary>
    public void ResetCreatureSkillIcons(AutoCreatureSlot slot)
    {
        skillIconContainer.ClearChildren();

        skillIcons = new tk2dBaseSprite[slot.CreatureSkills.Length + 1];

        for (var i = 0; i < slot.CreatureSkills.Length; i++)
        {
            var iconObject = Instantiate(skillIconPrefab);
            var icon = iconObject.GetComponent<tk2dBaseSprite>();

            //（55.2 + 3）
            iconObject.transform.SetParent(skillIconContainer);
            iconObject.transform.localPosition = new Vector3(i * (SKILL_ICON_SIZE + SKILL_ICON_SPACING), 0, 0);

            icon.SetSprite(slot.CreatureSkills[i].activeSprite);

            skillIcons[i] = icon;
        }
        {
            var iconObject = Instantiate(skillIconPrefab);
            var icon = iconObject.GetComponent<tk2dBaseSprite>();

            //（55.2 + 3）
            iconObject.transform.SetParent(skillIconContainer);
            iconObject.transform.localPosition = new Vector3(slot.CreatureSkills.Length * (SKILL_ICON_SIZE + SKILL_ICON_SPACING), 0, 0);
            icon.SetSprite(MonoSingleton<SpriteSettingManager>.Instance.uiQueenEvolutionSprite);
            
            skillIcons[slot.CreatureSkills.Length]=icon;
        }
        UpdateCreatureSkills(slot);
    }

    /// <summary>
    /// Icons below CurrentSkillUnlock are learned and shown white, the one at CurrentSkillUnlock is
    /// the next to learn and is dimmed, and later ones are hidden. Example: 3 skills and
    /// CurrentSkillUnlock 1 give white, dim, hidden.
    /// </summary>
    public void UpdateCreatureSkills(AutoCreatureSlot slot)
    {
        for (var i = 0; i < skillIcons.Length; i++)
        {
            // HasIndex leaves out the trailing evolution icon, which is handled after the loop.
            if (slot.CreatureSkills.HasIndex(i))
            {
                if (slot.CurrentSkillUnlock > i)
                {
                    skillIcons[i].gameObject.SetActive(true);
                    skillIcons[i].color = Color.white;
                }
                else if (slot.CurrentSkillUnlock == i)
                {
                    skillIcons[i].gameObject.SetActive(true);
                    skillIcons[i].color = new Color(0.2f, 0.2f, 0.2f);
                }
                else
                {
                    skillIcons[i].gameObject.SetActive(false);
                }
            }
        }
        // The evolution icon shows, dimmed, only once every skill is learned and the creature has
        // not evolved yet.
        if(!slot.IsEvolved && slot.CreatureSkills.Length<=slot.CurrentSkillUnlock)
        {
            skillIcons[skillIcons.Length-1].gameObject.SetActive(true);
            skillIcons[skillIcons.Length - 1].color = new Color(0.2f, 0.2f, 0.2f);
        }
        else
        {
            skillIcons[skillIcons.Length - 1].gameObject.SetActive(false);
        }

        // Centres the label on the icon at index CurrentSkillUnlock: x = CurrentSkillUnlock * 58.2
        // + 27.6 in container space, converted to world space. When all skills are learned, this
        // is the evolution icon.
        var nextSkillPos = skillIconContainer.TransformPoint(slot.CurrentSkillUnlock * (SKILL_ICON_SIZE + SKILL_ICON_SPACING) + SKILL_ICON_SIZE / 2, 0, 0);

        nextSkillText.transform.SetPositionX(nextSkillPos.x);

        // Shows the level needed for the next skill, or else the evolve level if evolution is
        // pending, or else nothing.
        if (slot.NextCreatureSkill != null)
        {
            nextSkillText.SetText(String.Format(Evmevan.Language.Get("ui_textformat_level_2lines", "Game"), slot.NextCreatureSkillLevelRequirement), false);
        }
        else
        {
            if (!slot.IsEvolved && slot.CreatureSkills.Length <= slot.CurrentSkillUnlock)
            {
                nextSkillText.SetText(String.Format(Evmevan.Language.Get("ui_textformat_level_2lines", "Game"), slot.EvolveLevel), false);
            }
            else
            {
                nextSkillText.SetText(string.Empty, false);
            }
        }
    }

    /// <summary>
    /// Price is the cost of the current level. The preview is the damage at level + 1 minus the
    /// current FinalDPS, so it shows the gain, not the total.
    /// </summary>
    public void UpdateUpgradeButton(AutoCreatureSlot slot)
    {
        if (slot == null) return;

        var increaseText = Evmevan.Language.Get("ui_textformat_increasedps", "Game");

        var upgradeCost = FormulaCalculations.CalculateCreatureUpgradeCost(slot, slot.Level);

        var previewNextLevelDamage = FormulaCalculations.CalculateCreatureDamage(slot, slot.Level + 1, true);
        previewNextLevelDamage -= slot.FinalDPS;

        upgradeButton.UpdateGoldText(upgradeCost);
        upgradeButton.UpdateButtonText2(string.Format(increaseText, previewNextLevelDamage.ToGameDisplayString()));

        if (PlayerSystem.Instance.DisplayedGold >= upgradeCost)
        {
            upgradeButton.IsEnabled = true;
            // The alert turns on only for an affordable creature still at level 0. At higher
            // levels an affordable upgrade leaves the alert as it was.
            if (slot.Level == 0)
            {
                alertIcon.SetActive(true);
            }
        }
        else
        {
            upgradeButton.IsEnabled = false;
            alertIcon.SetActive(false);
        }

        // The extra buttons are repriced only while open.
        if (extraUpgradeButtonsContainer.activeSelf)
        {
            UpdateExtraButtons();
        }
    }

    /// <summary>
    /// Works out how many levels each extra button buys. It sums the costs level by level up to
    /// 1000 levels, while the displayed gold covers the total, with targets of 10, 100 and 1000
    /// levels.
    /// </summary>
    private void UpdateExtraButtons()
    {
        CreatureSlot slot = ownerSlot;
        var upgradeButtonIndex = 0;
        var levelCost = new BigNumber();
        var affordableLevels = 0;
        var nextLevelCost = new BigNumber();
        var validButtonCount = 0;

        var maxUpgradeLevels = new[]
        {
            1,
            10,
            100
        };

        var nextLevelCosts = new[]
        {
            new BigNumber(),
            new BigNumber(),
            new BigNumber()
        };

        int maxUpgradeLevelIndex = -1;

        var currentLevel = slot.Level;
        // This loop replaces the initial 1, 10 and 100 with 10, 100 and 1000.
        for (var i = 0; i < maxUpgradeLevels.Length; i++)
        {
            //10^x
            maxUpgradeLevels[i] = Mathf.RoundToInt(Mathf.Pow(10, i + 1));
            nextLevelCosts[i] = new BigNumber();
        }
        //最大レベルアップをしていく
        for (var loopCount = 0; loopCount < maxUpgradeLevels[maxUpgradeLevels.Length - 1]; loopCount++)
        {
            nextLevelCost = BigNumber.Round(nextLevelCost + FormulaCalculations.CalculateCreatureUpgradeCost(slot, currentLevel + loopCount));

            // On the first unaffordable total, the current button can still be given the
            // affordable count, marked as the maximum. This happens when that count reaches half
            // its target, or when it is 2 to 4.
            if (PlayerSystem.Instance.DisplayedGold < nextLevelCost)
            {
                // Example: affording 37 levels fills the 10-level button and stops with the 100
                // target, since 37 < 50. Affording 3 levels makes button 0 a "max 3". Affording
                // only 1 records nothing.
                if (loopCount >= Mathf.RoundToInt(maxUpgradeLevels[upgradeButtonIndex] * 0.5f)
                    || (loopCount>1 && loopCount<5)
                    )
                {
                    maxUpgradeLevels[upgradeButtonIndex] = loopCount;
                    // Subtracting the unaffordable level's cost leaves the total for exactly
                    // loopCount levels.
                    nextLevelCosts[upgradeButtonIndex] =
                        BigNumber.Round(nextLevelCost -
                                        FormulaCalculations.CalculateCreatureUpgradeCost(slot, currentLevel + loopCount));
                    maxUpgradeLevelIndex = upgradeButtonIndex;
                }
                break;
            }
            
            levelCost = nextLevelCost;
            affordableLevels = loopCount+1;
            // Reaching a target records its total and moves on to the next larger target.
            if (affordableLevels == maxUpgradeLevels[upgradeButtonIndex])
            {
                nextLevelCosts[upgradeButtonIndex] = levelCost;
                upgradeButtonIndex++;
            }
        }
        for (var i = 0; i < nextLevelCosts.Length; i++)
        {
            // A button whose cost was never recorded stays at zero and is counted as unusable.
            // Recorded buttons always come first, from index 0.
            if (nextLevelCosts[i] == BigNumber.ZERO)
            {
                maxUpgradeLevels[i] = 0;
            }
            else
            {
                validButtonCount++;
            }
        }
        //購入可能なボタンが１つも無いなら、追加ボタンを表示しない
        if (validButtonCount < 1)
        {
            extraUpgradeButtonsContainer.SetActive(false);
            buttonsContainer.SetLocalPositionZ(0);
        }

        for (int i = 0; i < extraUpgradeButtons.Length; i++)
        {
            if (i < validButtonCount)
            {
                // With more usable entries than button objects, the offset skips the smallest.
                // Example: 2 buttons and 3 entries give offset 1, showing the 100 and 1000
                // entries.
                var offsetIndex = Mathf.Max(validButtonCount - extraUpgradeButtons.Length, 0);
                extraUpgradeButtons[i].upgradeLevels = maxUpgradeLevels[i+offsetIndex];
                if (i + offsetIndex == maxUpgradeLevelIndex)
                {
                    extraUpgradeButtons[i]
                        .UpdateButtonText2(string.Format(Evmevan.Language.Get("ui_textformat_maxincrease", "Game"),
                            extraUpgradeButtons[i].upgradeLevels));
                }
                else
                {
                    extraUpgradeButtons[i].UpdateButtonText2("+"+extraUpgradeButtons[i].upgradeLevels);
                }

                var upgradeCost = nextLevelCosts[i+ offsetIndex];
                extraUpgradeButtons[i].UpdateGoldText(upgradeCost);

                extraUpgradeButtons[i].gameObject.SetActive(true);
            }
            else
            {
                extraUpgradeButtons[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Reprices the button only when a skill is ready to learn. Yellow text marks a cost above the
    /// displayed gold.
    /// </summary>
    public void UpdateLearnSkillButton(AutoCreatureSlot slot)
    {
        if (slot == null) return;

        if (slot.IsNextSkillRequirementMet && slot.NextCreatureSkill != null)
        {
            var learnSkillCost = FormulaCalculations.CalculateAutoCreatureSkillCost(slot, slot.NextCreatureSkillLevelRequirement);
            learnSkillButton.UpdateCostText(learnSkillCost);
            learnSkillButton.UpdateButtonText2(slot.NextCreatureSkill.Name);

            if (learnSkillCost <= PlayerSystem.Instance.DisplayedGold)
            {
                learnSkillButton.IsEnabled = true;
                learnSkillButton.setAllTextColor(Color.white);
            }
            else
            {
                learnSkillButton.IsEnabled = false;
                learnSkillButton.setAllTextColor(Color.yellow);
            }
        }
    }

    public void UpdateEvolveButton(AutoCreatureSlot slot)
    {
        // While evolution is available, UpdateButtons hides the upgrade button, so the extra
        // upgrade panel is closed too.
        if (slot.IsEvolveRequirementMet)
        {
            var evolveCost = FormulaCalculations.CalculateAutoCreatureEvolutionCost(slot, slot.EvolveLevel);
            extraUpgradeButtonsContainer.SetActive(false);

            evolveButton.UpdateCostText(evolveCost);
            if (evolveCost <= PlayerSystem.Instance.DisplayedGold)
            {
                evolveButton.IsEnabled = true;
                evolveButton.setAllTextColor(Color.white);
            }
            else
            {
                evolveButton.IsEnabled = false;
                evolveButton.setAllTextColor(Color.yellow);
            }
        }
    }

    private void ListItemClickHandler(tk2dUIItem uiItem)
    {
        MonoSingleton<UIManager>.Instance.ShowAutoCreatureDetailsPopUp(ownerSlot);
    }

    /// <summary>
    /// Handles the main button and every extra button. The level count comes from whichever
    /// UpgradeButton was clicked.
    /// </summary>
    private void UpgradeButtonClickHandler(tk2dUIItem uiItem)
    {
        var upgradeLevel = uiItem.GetComponent<UpgradeButton>().upgradeLevels;
        if (!ownerSlot.IsEvolved)
        {
            // Before evolution, levels are capped at the evolve level. Example: level 45 with
            // evolve level 50 turns a +10 click into 5.
            var levelsToEvolve = ownerSlot.EvolveLevel - ownerSlot.Level;
            if (upgradeLevel>levelsToEvolve)
            {
                upgradeLevel = levelsToEvolve;
            }
        }

        UpgradeSystem.UpgradeCreature(ownerSlot, upgradeLevel);
        
        // The effect plays at the frame's position, lowered to the bottom of the creature icon
        // layout.
        var effectPosition = frameToggleSprite.transform.position;
        effectPosition.y = creatureIconLayout.GetBoundsBottom();
        MonoSingleton<EffectsManager>.Instance.PlayEffect(EffectsManager.Effects.AutoCreature_LevelUp, effectPosition);

        alertIcon.SetActive(false);
        // Restarts the timer that keeps the extra buttons open, so repeated clicks keep the panel
        // visible.
        previousUpgradeButtonClickTime = Time.time;
    }

    private void LearnSkillButtonClickHandler(tk2dUIItem uiItem)
    {
        if (ownerSlot.NextCreatureSkill == null) return;

        var learnSkillCost = FormulaCalculations.CalculateAutoCreatureSkillCost(ownerSlot, ownerSlot.NextCreatureSkillLevelRequirement);
        // Both the displayed and the actual gold must cover the cost, and both are reduced by it.
        if (learnSkillCost <= PlayerSystem.Instance.DisplayedGold && learnSkillCost <= PlayerSystem.Instance.Gold)
        {
            AutoCreatureSystem.Instance.LearnNextSkill(ownerSlot);
            PlayerSystem.Instance.AddGold(-learnSkillCost);
            PlayerSystem.Instance.AddDisplayedGold(-learnSkillCost);
            MonoSingleton<StatisticsManager>.Instance.UpdateStatistic(
                StatisticsManager.AllTimeStatisticsType.AccumulatedQueenSkillsLearned, 1);

            // The index is read after LearnNextSkill has run. The effect is shifted half an icon
            // right and one icon down from that icon.
            var effectPosition = skillIcons[ownerSlot.CurrentSkillUnlock - 1].transform.position;
            effectPosition += new Vector3(SKILL_ICON_SIZE/2, -SKILL_ICON_SIZE, 0);
            MonoSingleton<EffectsManager>.Instance.PlayEffect(EffectsManager.Effects.Creature_LearnSkill, effectPosition);

            // Redraws at once instead of setting flags, so the new skill state shows this frame.
            UpdateButtons();
            UpdateCreatureSkills(ownerSlot);
        }
    }

    /// <summary>
    /// Pays from both gold values like skill learning. The skill row is redrawn at once and
    /// everything else on the next late update.
    /// </summary>
    void EvolveButtonClickHandler(tk2dUIItem uiItem)
    {
        if (!ownerSlot.IsEvolved)
        {
            var evolveCost = FormulaCalculations.CalculateAutoCreatureEvolutionCost(ownerSlot, ownerSlot.EvolveLevel);
            if (evolveCost <= PlayerSystem.Instance.DisplayedGold && evolveCost <= PlayerSystem.Instance.Gold)
            {
                ownerSlot.Evolve();
                PlayerSystem.Instance.AddGold(-evolveCost);
                PlayerSystem.Instance.AddDisplayedGold(-evolveCost);
                UpdateCreatureSkills(ownerSlot);

                isCreatureStatInfoRequireUpdate = true;
                isCreatureDisplayInfoRequireUpdate = true;
                isButtonsRequireUpdate = true;
                var effectPosition = frameToggleSprite.transform.position;
                effectPosition.y = creatureIconLayout.GetBoundsBottom();
                MonoSingleton<EffectsManager>.Instance.PlayEffect(EffectsManager.Effects.AutoCreature_LevelUp, effectPosition);
            }
        }
    }

    private void PlayerGoldUpdatedHandler()
    {
        isButtonsRequireUpdate = true;
    }

    private void UpgradeButtonLongPressHandler(tk2dUIItem uiItem)
    {
        // Clears the item's pressed state before opening the panel.
        uiItem.Exit();
        uiItem.Release();
        ShowExtraUpgradeButtons();
    }

    private void UpgradeButtonDoubleClickHandler(tk2dUIItem uiItem)
    {
        ShowExtraUpgradeButtons();
    }

    /// <summary>
    /// Moves the main buttons on z while the panel is open; closing the panel puts them back at 0.
    /// </summary>
    private void ShowExtraUpgradeButtons()
    {
        buttonsContainer.SetLocalPositionZ(-0.25f);
        extraUpgradeButtonsContainer.SetActive(true);
        UpdateExtraButtons();
        previousUpgradeButtonClickTime = Time.time;
    }

    /// <summary>
    /// isActive is set before the thumbnail refresh so the grayscale choice uses the new state. The
    /// upgrade button shows its unlock text while inactive.
    /// </summary>
    public void SetActive(bool active)
    {
        Init();
        isActive = active;
        UpdateCreatureThumbnail(ownerSlot.CreatureThumbnailSprite);
        if (active)
        {
            upgradeButton.ShowUpgradeText();
        }
        else
        {
            upgradeButton.ShowUnlockText();
        }
        backgroundToggleSprite.IsEnabled = active;
        frameToggleSprite.IsEnabled = active;
    }

    /// <summary>
    /// Shows one indicator per digging state and kills the tweens of the hidden ones. The
    /// IsTweening checks stop repeated calls from stacking sequences.
    /// </summary>
    public void UpdateDiggingIndicator()
    {
        if (ownerSlot!=null)
        {
            switch (ownerSlot.CurrentDiggingState)
            {
                case AutoCreatureSlot.DiggingState.Locked:
                    diggingAvailableSpriteObject.SetActiveWithCheck( false);
                    diggingProgressSpriteObject.SetActiveWithCheck(false);
                    diggingCompleteSpriteObject.SetActiveWithCheck(false);
                    diggingCompleteSpriteObject.transform.DOKill();
                    diggingProgressSpriteObject.transform.DOKill();

                    break;
                case AutoCreatureSlot.DiggingState.Available:
                    diggingAvailableSpriteObject.SetActiveWithCheck( true);
                    diggingProgressSpriteObject.SetActiveWithCheck(false);
                    diggingCompleteSpriteObject.SetActiveWithCheck(false);
                    diggingCompleteSpriteObject.transform.DOKill();
                    diggingProgressSpriteObject.transform.DOKill();

                    break;
                case AutoCreatureSlot.DiggingState.InProgress:
                    diggingAvailableSpriteObject.SetActiveWithCheck( false);
                    diggingProgressSpriteObject.SetActiveWithCheck(true);
                    diggingCompleteSpriteObject.SetActiveWithCheck(false);
                    diggingCompleteSpriteObject.transform.DOKill();
                    if (!DOTween.IsTweening(diggingProgressSpriteObject.transform))
                    {
                        diggingProgressSpriteObject.transform.localEulerAngles = Vector3.zero;
                        // Turns 180 degrees in 1 second, then waits 1.5 seconds, forever.
                        // Incremental loops keep adding rotation instead of snapping back, and
                        // SetTarget lets DOKill on the transform stop it.
                        DOTween.Sequence()
                            .Append(diggingProgressSpriteObject.transform.DORotate(new Vector3(0, 0, -180), 1).SetRelative())
                            .AppendInterval(1.5f)
                            .SetTarget(diggingProgressSpriteObject.transform)
                            .SetLoops(-1, LoopType.Incremental);
                    }

                    break;
                case AutoCreatureSlot.DiggingState.Completed:
                    diggingAvailableSpriteObject.SetActiveWithCheck(false);
                    diggingProgressSpriteObject.SetActiveWithCheck(false);
                    diggingCompleteSpriteObject.SetActiveWithCheck(true);
                    diggingProgressSpriteObject.transform.DOKill();
                    if (!DOTween.IsTweening(diggingCompleteSpriteObject.transform))
                    {
                        // Resets to y -128 and then repeats a 1-second upward punch of 15 units
                        // and a 1-second pause, forever.
                        diggingCompleteSpriteObject.transform.SetLocalPositionY(-128);
                        DOTween.Sequence()
                            .Append(diggingCompleteSpriteObject.transform.DOPunchPosition(new Vector3(0, 15, 0), 1, 5, 0))
                            .AppendInterval(1f)
                            .SetTarget(diggingCompleteSpriteObject.transform)
                            .SetLoops(-1);
                    }

                    break;
            }
        }
    }
}
