/*
 * Drives one row of the power-up upgrade list. AssignPowerUp binds a PowerUp, subscribes to its
 * unlock, talent and data-load events, and fills the icon, name, description, level and buttons.
 * Gold changes and creature level upgrades re-run UpdateUpgradeButton, which enables the button
 * only when the unlock level is reached and the next level is affordable. A double click or long
 * press on an enabled upgrade button opens bulk-upgrade buttons whose level counts and costs come
 * from UpdateExtraUpgradeButtons, and Update hides them again after extraButtonVisibleTime
 * seconds.
 */
using UnityEngine;
using Evmevan;

// Used for power up upgrade list
public class PowerUpUpgradeListItem : MonoBehaviour
{
    public PowerUpUpgradeList parentList;

    public tk2dUIItem listItem;

    // Visuals
    public ToggleSprite backgroundToggleSprite;
    public ToggleSprite frameToggleSprite;
    public tk2dSprite powerUpIcon;
    public tk2dTextMesh nameText;
    public tk2dTextMesh descriptionText;
    public tk2dTextMesh levelText;
    public UpgradeButton upgradeButton;
    public UpgradeButton[] extraUpgradeButtons;
    public GameObject extraUpgradeButtonsContainer;
    public tk2dUIItemEx upgradeButtonUiItemEx;
    /// <summary>
    /// Seconds the bulk-upgrade buttons stay open after the last ShowExtraUpgradeButtons call;
    /// Update compares it against Time.time.
    /// </summary>
    public float extraButtonVisibleTime = 3f;
    public SpriteButton talentButton;
    public AlertIcon alertIcon;

    public tk2dUILayout uiLayout;

    private PowerUp ownerPowerUp;

    // States
    private float previousUpgradeButtonClickTime = -999f;
    private bool isInit = false;
    /// <summary>
    /// When false, icons use the grayscale sprite variant; SetActive sets it before redrawing the
    /// icon.
    /// </summary>
    private bool isActive = true;

    private void Awake()
    {
        Init();
    }

    /// <summary>
    /// Can be called repeatedly: the flag stops handlers from being subscribed twice, and public
    /// entry points call it so an item used before Awake still has its handlers wired.
    /// </summary>
    public void Init()
    {
        if (isInit == true) return;

        UIManager.Instance.powerupTabAlertIcon.AddChild(alertIcon);
        listItem.OnClickUIItem += ListItemClickHandler;

        upgradeButton.OnClickUIItem += UpgradeButtonClickHandler;
        upgradeButtonUiItemEx.OnDoubleClickUIItem += UpgradeButtonDoubleClickHandler;
        upgradeButtonUiItemEx.OnLongPressUIItem += UpgradeButtonLongPressHandler;

        talentButton.OnClickUIItem += TalentButtonClickHandler;

        PlayerCreatureSystem.Instance.OnCreatureLevelUpgraded += CreatureLevelUpgradedHandler;
        PlayerSystem.Instance.OnDisplayedGoldUpdated += PlayerGoldUpdatedHandler;

        // Extra buttons share the main click handler, which reads each button's own upgradeLevels,
        // so one method serves single and bulk upgrades.
        foreach(var button in extraUpgradeButtons)
        {
            button.OnClickUIItem += UpgradeButtonClickHandler;
        }
        isInit = true;
    }

    void Start()
    {
        extraUpgradeButtonsContainer.SetActive(false);
    }

    void Update()
    {
        // Hides the bulk buttons once extraButtonVisibleTime has passed since they were last
        // opened; e.g. opened at 12.0s with 3s visible time, they hide on the first frame at or
        // after 15.0s.
        if (extraUpgradeButtonsContainer.activeSelf && previousUpgradeButtonClickTime + extraButtonVisibleTime <= Time.time)
        {
            extraUpgradeButtonsContainer.SetActive(false);
        }

    }

    /// <summary>
    /// Unsubscribes from the singleton and PowerUp events so the destroyed item is no longer called
    /// by them.
    /// </summary>
    void OnDestroy()
    {
        PlayerCreatureSystem.Instance.OnCreatureLevelUpgraded -= CreatureLevelUpgradedHandler;
        PlayerSystem.Instance.OnDisplayedGoldUpdated -= PlayerGoldUpdatedHandler;
        if (ownerPowerUp != null)
        {
            ownerPowerUp.OnUnlocked -= OwnerPowerUpUnlockedHandler;
            ownerPowerUp.OnTalentChanged -= OwnerPowerUpTalentChangedHandler;
            ownerPowerUp.OnDataLoaded -= OwnerPowerUpDataLoadedHandler;
        }
    }

    void OnEnable()
    {

    }

    void OnDisable()
    {

    }

    /// <summary>
    /// Binds the row to a PowerUp and draws it at once; later refreshes arrive through the
    /// PowerUp's events and the gold and creature-level handlers.
    /// </summary>
    public void AssignPowerUp(PowerUp powerUp)
    {
        Init();

        ownerPowerUp = powerUp;

        ownerPowerUp.OnUnlocked += OwnerPowerUpUnlockedHandler;
        ownerPowerUp.OnTalentChanged += OwnerPowerUpTalentChangedHandler;
        ownerPowerUp.OnDataLoaded += OwnerPowerUpDataLoadedHandler;

        UpdatePowerUpDisplayInfo();
        UpdatePowerUpStatInfo();
    }

    void OwnerPowerUpDataLoadedHandler()
    {
        if (ownerPowerUp != null)
        {
            UpdatePowerUpDisplayInfo();
            UpdatePowerUpStatInfo();
        }
    }

    /// <summary>
    /// A talent change can swap the upgrade button for the talent button and change the icon to the
    /// talent's icon.
    /// </summary>
    void OwnerPowerUpTalentChangedHandler()
    {
        if (ownerPowerUp != null)
        {
            UpdateTalentButton(ownerPowerUp);
            UpdatePowerUpDisplayInfo();
        }
    }

    void OwnerPowerUpUnlockedHandler()
    {
        SetActive(true);
    }

    /// <summary>
    /// Refreshes the level-dependent parts: description, level text, upgrade button state and the
    /// upgrade/talent button swap; does nothing until a PowerUp is assigned.
    /// </summary>
    public void UpdatePowerUpStatInfo()
    {
        Init();

        if (ownerPowerUp != null)
        {
            UpdateDescriptionText(ownerPowerUp.GetFormattedShortDescription());
            UpdateLevelText(ownerPowerUp.level);
            UpdateUpgradeButton(ownerPowerUp);
            UpdateTalentButton(ownerPowerUp);
        }
    }

    public void UpdatePowerUpDisplayInfo()
    {
        Init();

        if (ownerPowerUp != null)
        {
            // An index of -1 is treated as no talent selected, so the base icon is used; otherwise
            // the selected talent's icon is shown.
            if (ownerPowerUp.SelectedTalentIndex == -1)
            {
                UpdateSkillIcon(ownerPowerUp.IconSprite);
            }
            else
            {
                UpdateSkillIcon(ownerPowerUp.SelectedTalentData.iconSprite);
            }

            UpdateNameText(ownerPowerUp.Name);

            // Locked power-ups are shown inactive, which grays the icon and disables the
            // background and frame.
            SetActive(!ownerPowerUp.IsLocked);
        }
    }

    public void UpdateNameText(string name)
    {
        nameText.SetText(name);
    }

    public void UpdateDescriptionText(string description)
    {
        descriptionText.SetText(description);
    }

    public void UpdateLevelText(int level)
    {
        // The localized format receives the level, then the highlight color code, then white, so
        // the level can be colored and the text reset after it.
        levelText.SetText(string.Format(Language.Get("ui_textformat_level_colored"), level.ToString(), MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor.ToTk2dTextColorCode(), Color.white.ToTk2dTextColorCode()));
    }

    public void UpdateSkillIcon(tk2dSpriteData iconSpriteData)
    {
        // Inactive rows look up a sprite in the same collection named with a _grayscale suffix,
        // e.g. icon_fire becomes icon_fire_grayscale.
        if (isActive)
            powerUpIcon.SetSprite(iconSpriteData);
        else
            powerUpIcon.SetSprite(iconSpriteData.Collection, iconSpriteData.SpriteName + "_grayscale");
    }

    public void UpdateUpgradeButton(PowerUp powerUp)
    {
        Init();

        if (powerUp == null)
            return;

        // Cost and stat preview are for the next level only, e.g. a power-up at level 4 shows the
        // cost of reaching level 5.
        BigNumber goldCost = FormulaCalculations.CalculatePowerUpUpgradeCost(powerUp, powerUp.level + 1);
        string leveledUpStatFormat = powerUp.GetFormattedNextLevelDifference();

        upgradeButton.UpdateGoldText(goldCost);
        upgradeButton.UpdateButtonText2(leveledUpStatFormat);

        // The button is enabled only when the crab upgrade level meets the unlock requirement and
        // displayed gold covers the next-level cost; in that case the alert shows only for a level
        // 0 power-up, one that can be unlocked now.
        if (ownerPowerUp.powerUpData.unlockLevelRequirement <= PlayerCreatureSystem.Instance.GetCrabUpgradeLevel() && PlayerSystem.Instance.DisplayedGold >= goldCost)
        {
            // Enable the button
            upgradeButton.IsEnabled = true;
            if (powerUp.level == 0)
            {
                alertIcon.SetActive(true);
            }
            else
            {
                alertIcon.SetActive(false);
            }
        }
        else
        {
            // Disable the button
            upgradeButton.IsEnabled = false;
            alertIcon.SetActive(false);
        }

        // Below the requirement the button shows the required level, at level 0 an unlock label,
        // otherwise the upgrade label with the stat difference.
        if (ownerPowerUp.powerUpData.unlockLevelRequirement <= PlayerCreatureSystem.Instance.GetCrabUpgradeLevel())
        {
            if (powerUp.level == 0)
            {
                upgradeButton.unlockText.SetText(Language.Get("ui_text_unlock"));
                upgradeButton.ShowUnlockText();
                upgradeButton.HideButtonText2();
            }
            else
            {
                upgradeButton.ShowUpgradeText();
                upgradeButton.ShowButtonText2();

                // Bulk buttons are recomputed here only while open, so gold changes keep their
                // counts and costs current.
                if (extraUpgradeButtonsContainer.activeSelf)
                {
                    UpdateExtraUpgradeButtons(powerUp);
                }
            }
        }
        else
        {
            upgradeButton.unlockText.SetText(string.Format(Language.Get("ui_textformat_unlockbylevel_2lines"), ownerPowerUp.powerUpData.unlockLevelRequirement));
            upgradeButton.ShowUnlockText();
            upgradeButton.HideButtonText2();
        }
    }

    /// <summary>
    /// Works out up to three bulk tiers of 10, 100 and 1000 levels by summing next-level costs one
    /// at a time against displayed gold. A tier is filled once all its levels are affordable; at
    /// the first unaffordable level the current tier is shortened to what can be bought if that is
    /// at least half the tier size (5, 50, 500) or 2 to 4 levels, and marked final. Unfilled tiers
    /// keep cost zero and are dropped.
    /// </summary>
    private void UpdateExtraUpgradeButtons(PowerUp power)
    {
        int count = 0;
        BigNumber previousCost = 0;
        const int EXTRA_BUTTON_COUNT = 3;
        int affordableLevels = 1;
        int additionalUpgrades = 0;

        BigNumber totalCost = 0;
        int finalIndex = -1;

        int[] upgradeLevels = new int[EXTRA_BUTTON_COUNT];
        BigNumber[] cost = new BigNumber[EXTRA_BUTTON_COUNT];
        for (int i = 0; i < EXTRA_BUTTON_COUNT; i++)
        {
            // Tier sizes are 10^1, 10^2 and 10^3, giving 10, 100 and 1000.
            upgradeLevels[i] = Mathf.RoundToInt(Mathf.Pow(10, i + 1));
            cost[i] = 0;
        }

        // At most 1000 costs are summed; count can reach 3 only on the last iteration, so
        // cost[count] stays in range.
        for (int i = 0; i < upgradeLevels[EXTRA_BUTTON_COUNT - 1]; i++)
        {
            totalCost = BigNumber.Round(totalCost + FormulaCalculations.CalculatePowerUpUpgradeCost(power, power.level + i + 1));

            if (PlayerSystem.Instance.DisplayedGold < totalCost)
            {
                // Example: with 60 levels affordable, i = 60 fails while count is 1, 60 >= 50, so
                // tier 1 becomes 60 levels. With 37 affordable, 37 < 50 and not 2 to 4, so no
                // partial tier is added. With 3 affordable at count 0, i = 3 falls in 2 to 4 and
                // tier 0 becomes 3 levels.
                if (i >= Mathf.RoundToInt(upgradeLevels[count] * 0.5f) || (i > 1 && i < 5))
                {
                    upgradeLevels[count] = i;
                    // Subtracts the cost of the level that failed, leaving the total for exactly i
                    // levels.
                    cost[count] = BigNumber.Round(totalCost - FormulaCalculations.CalculatePowerUpUpgradeCost(power, power.level + i + 1));
                    finalIndex = count;
                }
                break;
            }

            previousCost = totalCost;
            affordableLevels = i + 1;
            // Closes a full tier, e.g. after the 10th affordable level cost[0] holds the summed
            // cost of 10 levels and the 100 tier is targeted next.
            if (affordableLevels == upgradeLevels[count])
            {
                cost[count] = previousCost;
                count++;
            }
        }

        // Tiers are filled in order, so the nonzero costs form a prefix and additionalUpgrades
        // counts them.
        for (int i = 0; i < EXTRA_BUTTON_COUNT; i++)
        {
            if (cost[i] == BigNumber.ZERO)
            {
                upgradeLevels[i] = 0;
            }
            else
            {
                additionalUpgrades++;
            }
        }

        // Nothing is affordable in bulk, e.g. fewer than 2 levels, so the panel closes.
        if (additionalUpgrades < 1)
        {
            extraUpgradeButtonsContainer.SetActive(false);
        }

        for (int i = 0; i < extraUpgradeButtons.Length; i++)
        {
            if (i < additionalUpgrades)
            {
                // If there are more tiers than buttons, the smallest tiers are skipped so the
                // largest are shown; e.g. 3 tiers and 2 buttons start at tier 1.
                int startingIndex = Mathf.Max(additionalUpgrades - extraUpgradeButtons.Length, 0);

                extraUpgradeButtons[i].upgradeLevels = upgradeLevels[i + startingIndex];
                // The shortened final tier gets the max-increase label instead of a plain +count.
                if (i + startingIndex == finalIndex)
                {
                    extraUpgradeButtons[i].UpdateButtonText2(string.Format(Language.Get("ui_textformat_maxincrease"), extraUpgradeButtons[i].upgradeLevels));
                }
                else
                {
                    extraUpgradeButtons[i].UpdateButtonText2("+" + extraUpgradeButtons[i].upgradeLevels);
                }

                BigNumber goldCost = cost[i + startingIndex];
                extraUpgradeButtons[i].UpdateGoldText(goldCost);
                extraUpgradeButtons[i].gameObject.SetActive(true);

            }
            else
            {
                extraUpgradeButtons[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Once the talent requirement is met the talent button takes the upgrade button's place;
    /// otherwise the upgrade button is shown.
    /// </summary>
    public void UpdateTalentButton(PowerUp powerUp)
    {
        if (powerUp == null)
        {
            return;
        }

        if (powerUp.IsTalentRequirementMet)
        {
            upgradeButton.gameObject.SetActive(false);
            talentButton.gameObject.SetActive(true);
        }
        else
        {
            upgradeButton.gameObject.SetActive(true);
            talentButton.gameObject.SetActive(false);
        }
    }

    void ListItemClickHandler(tk2dUIItem uiItem)
    {
        // Show skill details popup
        UIManager.Instance.ShowPowerUpDetailsPopUp(ownerPowerUp);
    }

    /// <summary>
    /// The levels to buy come from the clicked UpgradeButton's upgradeLevels, so main and bulk
    /// buttons share this handler; the row is redrawn and the alert cleared afterwards.
    /// </summary>
    public void UpgradeButtonClickHandler(tk2dUIItem uiItem)
    {
        if (ownerPowerUp != null)
        {
            UpgradeSystem.UpgradePowerUp(ownerPowerUp, uiItem.GetComponent<UpgradeButton>().upgradeLevels);
            UpdatePowerUpStatInfo();
            alertIcon.SetActive(false);
        }
    }

    public void PlayerGoldUpdatedHandler()
    {
        UpdateUpgradeButton(ownerPowerUp);
    }

    private void CreatureLevelUpgradedHandler()
    {
        UpdateUpgradeButton(ownerPowerUp);
    }

    float GetLayoutHeight()
    {
        return uiLayout.GetBoundsHeight();
    }

    /// <summary>
    /// Keeps the top edge fixed and moves the bottom, e.g. top 0 and height 120 set the bottom to
    /// -120.
    /// </summary>
    void SetLayoutHeight(float height)
    {
        uiLayout.SetBoundsBottom(uiLayout.GetBoundsTop() - height);
    }

    void TalentButtonClickHandler(tk2dUIItem obj)
    {
        UIManager.Instance.ShowPowerUpDetailsPopUp(ownerPowerUp);
    }

    /// <summary>
    /// Only an enabled upgrade button opens the bulk panel; the press is ended with Exit and
    /// Release before it opens.
    /// </summary>
    void UpgradeButtonLongPressHandler(tk2dUIItem uiItem)
    {
        if (uiItem.GetComponent<SpriteButton>().IsEnabled)
        {
            uiItem.Exit();
            uiItem.Release();
            ShowExtraUpgradeButtons();
        }
    }

    void UpgradeButtonDoubleClickHandler(tk2dUIItem uiItem)
    {
        if (uiItem.GetComponent<SpriteButton>().IsEnabled)
        {
            ShowExtraUpgradeButtons();
        }
    }

    void ShowExtraUpgradeButtons()
    {
        extraUpgradeButtonsContainer.SetActive(true);
        UpdateExtraUpgradeButtons(ownerPowerUp);
        // Recording the time here restarts the visibility timeout checked in Update.
        previousUpgradeButtonClickTime = Time.time;
    }

    /// <summary>
    /// Expects a PowerUp to be assigned, since the icon is redrawn from it; isActive is set first
    /// so UpdateSkillIcon picks the right sprite variant.
    /// </summary>
    public void SetActive(bool active)
    {
        Init();

        isActive = active;
        if (ownerPowerUp.SelectedTalentIndex == -1)
        {
            UpdateSkillIcon(ownerPowerUp.IconSprite);
        }
        else
        {
            UpdateSkillIcon(ownerPowerUp.SelectedTalentData.iconSprite);
        }

        backgroundToggleSprite.IsEnabled = active;
        frameToggleSprite.IsEnabled = active;
    }
}
