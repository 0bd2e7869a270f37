/*
 * Shows a single artifact, lets the player upgrade it with relics or sell it for relics at a gem
 * cost, and keeps every on-screen value in step with the artifact. SetArtifact stores the artifact
 * before the pop-up is shown; PrepareBeforeShowPopUp then resets the sell button and calls
 * UpdateDisplay, which fills in every text, sprite and button. The click handlers that Init wires
 * up change player currencies through PlayerSystem and the artifact through ArtifactManager.
 * HidePopUp clears the stored artifact, so SetArtifact must be called again before the next show.
 */
using UnityEngine;

/// <summary>
/// Pop up for the artifact equipment system.
/// </summary>
public class ArtifactPopUp : PopUp
{
    public Transform content;
    public tk2dBaseSprite artifactIcon;
    public tk2dBaseSprite frameSprite;
    public tk2dTextMesh artifactNameText;
    public tk2dTextMesh descriptionText;
    public tk2dTextMesh levelNumberText;
    public IconText relicsUsed;
    public BuyButton upgradeButton;
    public ConfirmBuyButton sellButton;
    public tk2dTextMesh[] statsTextList;
    public tk2dTextMesh[] nextLevelStatsTextList;
    public SellArtifactEffect sellArtifactEffect;
    public GameObject levelMaxedPanel;

    /// <summary>
    /// Shared by every handler and by UpdateDisplay; it is null after HidePopUp and before
    /// SetArtifact.
    /// </summary>
    private Artifact currentDisplayedArtifact;

    /// <summary>
    /// Handlers are subscribed only when the base Init succeeds, so a failed base Init leaves the
    /// buttons unwired.
    /// </summary>
    public override bool Init()
    {
        if (base.Init())
        {
            // The sell effect is pointed at the relic icon in the player's relic display, taken
            // from UIManager.
            sellArtifactEffect.relicIcon = MonoSingleton<UIManager>.Instance.playerRelicText.icon;

            upgradeButton.OnClickUIItem += UpgradeButtonClickHandler;
            sellButton.OnClickUIItem += SellButtonClickHandler;
            sellButton.OnButtonModeChanged += SellButtonModeChangedHandler;

            return true;
        }

        return false;
    }

    private void SellButtonModeChangedHandler(ThreeModeSprite.Mode mode)
    {
        // Only the Enabled and AlternateEnabled modes change the label; any other mode keeps
        // whatever label the button already shows.
        switch (mode)
        {
            case ThreeModeSprite.Mode.Enabled:
                sellButton.buttonText1.SetText(Evmevan.Language.Get("ui_popup_artifact_buttontext_sell", "Game"));
                break;

            case ThreeModeSprite.Mode.AlternateEnabled:
                sellButton.buttonText1.SetText(Evmevan.Language.Get("ui_buttontext_confirm", "Game"));
                break;
        }
    }

    private void SellButtonClickHandler(tk2dUIItem obj)
    {
        // The gem price depends on how many artifacts the player owns and on this artifact's
        // level.
        int sellCost = FormulaCalculations.CalculateSellArtifactCost(MonoSingleton<ArtifactManager>.Instance.ArtifactsCount, currentDisplayedArtifact.Level);

        // Both the displayed gem count and the real gem count must cover the price; otherwise the
        // not-enough-gems pop-up opens with the price.
        if (sellCost <= PlayerSystem.Instance.DisplayedGems && sellCost <= PlayerSystem.Instance.Gems)
        {
            BigNumber relicAmount = MonoSingleton<ArtifactManager>.Instance.SellArtifact(currentDisplayedArtifact);
            int relicAmountToShow = 0;

            // The effect shows at most 100 relics, so 250 regained relics display as 100 while 40
            // display as 40; the full amount is still added below.
            if (relicAmount > new BigNumber(100))
            {
                relicAmountToShow = 100;
            }
            else
            {
                relicAmountToShow = relicAmount.ToInt32();
            }

            sellArtifactEffect.relicAmount = relicAmountToShow;
            sellArtifactEffect.relicCount = 20;

            PlayerSystem.Instance.AddRelics(relicAmount);
            PlayerSystem.Instance.AddGems(-sellCost);
            PlayerSystem.Instance.AddDisplayedGems(-sellCost);

            // Reports the gem price as a spent resource, tagged with the artifact's analytics
            // name.
            AnalyticsManager.SendResourceEvent(AnalyticsManager.ResourceFlowType.Sink, "Pearl", sellCost, "ExtractMutation", currentDisplayedArtifact.data.analyticsName);

            sellArtifactEffect.gameObject.SetActive(true);

            MonoSingleton<AudioManager>.Instance.PlaySoundEffect(Audio.ARTIFACT_SOLD);
        }
        else
        {
            MonoSingleton<UIManager>.Instance.ShowNotEnoughGemPopUp(sellCost);
        }
    }

    private void UpgradeButtonClickHandler(tk2dUIItem uiItem)
    {
        // The button's enabled flag comes from the last UpdateDisplay, so a disabled button
        // ignores clicks even if relics have since changed.
        if (upgradeButton.IsEnabled)
        {
            BigNumber upgradeCost = FormulaCalculations.CalculateUpgradeArtifactCost(currentDisplayedArtifact);

            if (upgradeCost <= PlayerSystem.Instance.DisplayedRelics && upgradeCost <= PlayerSystem.Instance.Relics)
            {
                // A MaxLevel of 0 counts as no level cap; otherwise the artifact must still be
                // below MaxLevel.
                if (currentDisplayedArtifact.MaxLevel == 0 || currentDisplayedArtifact.MaxLevel > currentDisplayedArtifact.Level)
                {
                    PlayerSystem.Instance.AddRelics(-upgradeCost);
                    PlayerSystem.Instance.AddDisplayedRelics(-upgradeCost);

                    // The number of levels to add is read from the BuyButton component on the
                    // clicked item.
                    MonoSingleton<ArtifactManager>.Instance.UpgradeArtifact(currentDisplayedArtifact, upgradeCost, uiItem.GetComponent<BuyButton>().upgradeLevels);
                    // Refreshes all texts, stats and costs so that they show the new level right
                    // away.
                    UpdateDisplay();

                    // Play effect
                    Vector3 position = frameSprite.transform.position + new Vector3(0f, -103.5f, 0f);
                    // The level-up effect is placed at a fixed offset from the frame sprite and
                    // parented to the pop-up.
                    MonoSingleton<EffectsManager>.Instance.PlayEffect(EffectsManager.Effects.Artifact_LevelUp, position, parent: transform);
                }
            }
        }
    }

    public override void HidePopUp(bool isSilent = false)
    {
        base.HidePopUp(isSilent);

        // Clearing the reference makes a later UpdateDisplay do nothing until SetArtifact is
        // called again.
        currentDisplayedArtifact = null;
    }

    public void SetArtifact(Artifact artifact)
    {
        currentDisplayedArtifact = artifact;
    }

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();

        // Resets the sell button to its first mode, so a confirm state left over from the last
        // showing is dropped.
        sellButton.ButtonMode = ThreeModeSprite.Mode.Enabled;
        content.localScale = Vector3.one;

        UpdateDisplay();
    }

    public void UpdateDisplay()
    {
        // With no artifact set, nothing is updated and the pop-up keeps its old contents.
        if (currentDisplayedArtifact != null)
        {
            artifactIcon.SetSprite(currentDisplayedArtifact.Icon);
            frameSprite.SetSprite(MonoSingleton<SpriteSettingManager>.Instance.GetArtifactItemBackgroundSprite(currentDisplayedArtifact.parentSet.data.family));
            artifactNameText.SetText(currentDisplayedArtifact.Name);
            descriptionText.SetText(currentDisplayedArtifact.Description);

            string levelText;
            if (currentDisplayedArtifact.IsLevelMaxed)
            {
                // The format gets the level plus the highlight and white colour codes; maxed and
                // non-maxed artifacts use different format keys.
                levelText = string.Format(Evmevan.Language.Get("ui_textformat_level_max_colored", "Game"),
                                        currentDisplayedArtifact.Level,
                                        MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor.ToTk2dTextColorCode(),
                                        Color.white.ToTk2dTextColorCode()
                                        );
            }
            else
            {
                levelText = string.Format(Evmevan.Language.Get("ui_textformat_level_colored", "Game"),
                                        currentDisplayedArtifact.Level,
                                        MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor.ToTk2dTextColorCode(),
                                        Color.white.ToTk2dTextColorCode()
                                        );
            }

            levelNumberText.SetText(levelText);

            // Shows how many relics selling would give back, using the same ArtifactManager lookup
            // the sale relies on.
            BigNumber relic = MonoSingleton<ArtifactManager>.Instance.CalculateSellArtifactRelicRegained(currentDisplayedArtifact);
            relicsUsed.SetText(string.Format(Evmevan.Language.Get("ui_popup_artifact_textformat_relicgained", "Game"), relic.ToGameDisplayString()), true, false);

            // update current stat texts.
            Stat[] stats = currentDisplayedArtifact.GetStats(true);
            // Only as many slots as there are stats get new text; extra slots keep the text they
            // already had.
            for (int i = 0; i < statsTextList.Length; i++)
            {
                if (stats.Length > i)
                {
                    statsTextList[i].SetText(stats[i].GetDescription(true, true));
                }
            }

            if (currentDisplayedArtifact.IsLevelMaxed)
            {
                for (int i = 0; i < nextLevelStatsTextList.Length; i++)
                {
                    // A maxed artifact has no next level, so every next-level slot shows "-".
                    nextLevelStatsTextList[i].SetText("-");
                }
            }
            else
            {
                Stat[] nextLevelStats = currentDisplayedArtifact.GetNextLevelStats(true);

                // update next level stats texts.
                for (int i = 0; i < nextLevelStatsTextList.Length; i++)
                {
                    if (nextLevelStats.Length > i)
                    {
                        nextLevelStatsTextList[i].SetText(nextLevelStats[i].GetDescription(true, true));
                    }
                }
            }

            if (currentDisplayedArtifact.IsLevelMaxed)
            {
                levelMaxedPanel.SetActive(true);
                upgradeButton.gameObject.SetActive(false);
            }
            else
            {
                levelMaxedPanel.SetActive(false);
                upgradeButton.gameObject.SetActive(true);

                BigNumber upgradeCost = FormulaCalculations.CalculateUpgradeArtifactCost(currentDisplayedArtifact);
                upgradeButton.UpdateCostText(upgradeCost);

                // Only the displayed relic count is checked here; the click handler also checks
                // the real count before spending.
                if (upgradeCost <= PlayerSystem.Instance.DisplayedRelics && (currentDisplayedArtifact.MaxLevel == 0 || currentDisplayedArtifact.MaxLevel > currentDisplayedArtifact.Level))
                {
                    upgradeButton.IsEnabled = true;
                }
                else
                {
                    upgradeButton.IsEnabled = false;
                }
            }

            // Update Sell Cost
            int sellCost = FormulaCalculations.CalculateSellArtifactCost(MonoSingleton<ArtifactManager>.Instance.ArtifactsCount, currentDisplayedArtifact.Level);
            sellButton.UpdateCostText(sellCost);
            // The sell button is always enabled; whether the player can pay is checked only when
            // it is clicked.
            sellButton.IsEnabled = true;
        }
    }
}
