/*
 * Popup panel for levelling up the event fairy with pearls (gems). Buying takes two steps: Yes
 * reveals a Confirm button, or buys directly when no Confirm button exists. Confirm checks both
 * the displayed and the real gem totals, spends the cost, raises the fairy level by one, logs
 * analytics, plays a particle effect and refreshes the UI after a short delay. Init wires the
 * buttons once, OnPrepareBeforeShow fills the UI, and OnShowPopUp and OnHidePopUp pair a
 * subscription to displayed-gem changes. At max level both buttons are replaced by the max-level
 * UI.
 */
using UnityEngine;
using DG.Tweening;

public class EventButterflyPanel : MonoBehaviour
{
    private const string SHEET = "Game";
    private const string LEVELFORMATID = "ui_textformat_level_colored";
    private const string MAXLEVEL = "ui_text_artifactmaxbutton";
    private const string LEVELUP = "ui_text_levelup";

    private const string DESCFORMAT = "x{0}";
    private const string BUTTONDESCFORMAT = "x{0}";

    public tk2dTextMesh title;
    public tk2dTextMesh levelText;
    public IconText descIconText;
    public UpgradePremiumButton yesButton;
    public UpgradePremiumButton confirmButton;
    public IconText currentPearlIconText;
    public GameObject maxLevelUI;

    public ParticleSystemEffect levelupParticleSystem;

    /// <summary>
    /// Set and cleared by the particle effect's callbacks, so a new level-up can stop an effect
    /// that is still playing.
    /// </summary>
    bool isPlayingPS = false;

    public void Init()
    {
        yesButton.OnClick += YesButtonClickHandler;
        confirmButton.OnClick += ConfirmButtonClickHandler;
    }

    /// <summary>
    /// The button state is reset before the UI is filled, so a panel reopened mid-confirm starts
    /// again at the Yes step.
    /// </summary>
    public void OnPrepareBeforeShow()
    {
        ResetButton();
        UpdateUI();
        UpdateCurrentGems();
    }

    /// <summary>
    /// Leaving the max-level view goes through ResetButton, so Yes comes back enabled and Confirm
    /// hidden.
    /// </summary>
    void ShowMaxLevelUI(bool isActive)
    {
        if (isActive)
        {
            yesButton.gameObject.SetActiveWithCheck(false);
            confirmButton.gameObject.SetActiveWithCheck(false);
            maxLevelUI.SetActiveWithCheck(true);
        }
        else
        {
            ResetButton();
            maxLevelUI.SetActiveWithCheck(false);
        }
    }
    #region Monosingleton registration

    /// <summary>
    /// Subscribes only when a gem label exists; OnHidePopUp must mirror this so the handler is
    /// removed as well.
    /// </summary>
    public void OnShowPopUp()
    {
        if (currentPearlIconText != null)
        {
            PlayerSystem.Instance.OnDisplayedGemsUpdated += UpdateCurrentGems;
        }
    }

    public void OnHidePopUp()
    {
        if ((currentPearlIconText != null))
        {
            PlayerSystem.Instance.OnDisplayedGemsUpdated -= UpdateCurrentGems;
        }
    }

    #endregion

    #region UI Update

    public void UpdateUI()
    {
        // The level, the highlight colour code and the white colour code are passed as format
        // arguments 0, 1 and 2. Unlike UpdateLevelText, this always uses the level format, even at
        // max level.
        levelText.SetText(string.Format(Evmevan.Language.Get(LEVELFORMATID, SHEET),
                                        FairyManager.Instance.EventFairyLevel, ColorSettingManager.Instance.uiStatHighlightColor.ToTk2dTextColorCode(), Color.white.ToTk2dTextColorCode()));
        SetDesc(FairyManager.Instance.FragmentDrop);

        UpdateButtonsUI();
    }

    void UpdateCurrentGems()
    {
        if (currentPearlIconText != null)
        {
            currentPearlIconText.SetText(PlayerSystem.Instance.DisplayedGems.ToString(), false, false);
        }
    }

    #endregion

    /// <summary>
    /// Confirm is optional; without one, Yes buys directly.
    /// </summary>
    void ResetButton()
    {
        if (confirmButton != null)
        {
            confirmButton.gameObject.SetActive(false);
        }
        yesButton.gameObject.SetActive(true);
        yesButton.IsEnabled = true;
    }

    public void UpdateLevelText()
    {
        var currLevel = FairyManager.Instance.EventFairyLevel;
        string lvText = Evmevan.Language.Get(LEVELFORMATID, SHEET);
        // With MaxLevel 10, level 9 shows the coloured level format and level 10 shows the
        // max-level text.
        if (currLevel < FairyManager.Instance.MaxLevel)
        {
            lvText = string.Format(lvText, currLevel, ColorSettingManager.Instance.uiStatHighlightColor.ToTk2dTextColorCode(), Color.white.ToTk2dTextColorCode());
        }
        else
        {
            lvText = Evmevan.Language.Get(MAXLEVEL, SHEET);
        }
        levelText.SetText(lvText);
    }

    public void UpdateButtonsUI()
    {
        var currLvPearlCost = FairyManager.Instance.UpgradeFairyPrice;
        // Both buttons show the current and the next fragment drop, for example x3 and x4, next to
        // the current price.
        var currLvDesc = string.Format(BUTTONDESCFORMAT, FairyManager.Instance.FragmentDrop);
        var nextLvDesc = string.Format(BUTTONDESCFORMAT, FairyManager.Instance.NextLvFragmentDrop);

        if (FairyManager.Instance.isMaxLevel == false)
        {
            ShowMaxLevelUI(false);
            yesButton.ShowStatsPart(true);
            yesButton.upgradeText.SetText(Evmevan.Language.Get(LEVELUP, SHEET));
            yesButton.UpdatePearlText(currLvPearlCost);
            yesButton.UpdateCurrentStatText(currLvDesc);
            yesButton.UpdateNextStatText(nextLvDesc);

            confirmButton.UpdatePearlText(currLvPearlCost);
            confirmButton.UpdateCurrentStatText(currLvDesc);
            confirmButton.UpdateNextStatText(nextLvDesc);
        }
        else
        {
            ShowMaxLevelUI(true);
        }
    }

    /// <summary>
    /// The int overload forwards as text to the string overload, which adds the x prefix.
    /// </summary>
    void SetDesc(int amount)
    {
        SetDesc(amount.ToString());
    }

    void SetDesc(string amount)
    {
        descIconText.SetText(string.Format(DESCFORMAT, amount), true, false);
    }

    /// <summary>
    /// Yes is disabled at once so a double tap can't reach Confirm twice.
    /// </summary>
    void YesButtonClickHandler()
    {
        yesButton.IsEnabled = false;
        if(confirmButton != null)
        {
            confirmButton.IsEnabled = true;
            confirmButton.gameObject.SetActive(true);
            yesButton.gameObject.SetActive(false);
        }else
        {
            ConfirmButtonClickHandler();
        }
    }

    void ConfirmButtonClickHandler()
    {
        var cost = FairyManager.Instance.UpgradeFairyPrice;
        // The displayed total decides the not-enough popup. If the displayed gems are enough but
        // the real gems are not, nothing happens: Yes stays disabled and Confirm stays enabled.
        if (PlayerSystem.Instance.DisplayedGems >= cost)
        {
            if (PlayerSystem.Instance.Gems >= cost)
            {
                if(isPlayingPS)
                {
                    levelupParticleSystem.StopEffect();
                }

                // Both the real and the displayed totals are reduced by the same cost so they stay
                // in step.
                PlayerSystem.Instance.AddGems(-cost);
                PlayerSystem.Instance.AddDisplayedGems(-cost);

                AnalyticsManager.SendResourceEvent(AnalyticsManager.ResourceFlowType.Sink, "Pearl", cost, "Event", "FairyLvUp");

                FairyManager.Instance.UpgradeEventFairyLevel(1);

                // The level analytics event is sent only when this event code is found.
                var eventData = EventsManager.Instance.GetEventByEventCode("CNY2019_BFLY");
                if (eventData != null)
                {
                    // D1 writes the level with at least one digit, so level 3 becomes 3.
                    AnalyticsManager.SendDesignEvent(string.Format("Events:{0}:BflyLevel:{1}", eventData.eventCode, FairyManager.Instance.EventFairyLevel.ToString("D1")));
                }

                UpdateButtonsUI();
                // Both buttons stay disabled until the delayed refresh below, which blocks repeat
                // purchases during the effect.
                yesButton.IsEnabled = false;
                confirmButton.IsEnabled = false;

                // At max level UpdateButtonsUI has already hidden both buttons, so they are not
                // swapped back.
                if (FairyManager.Instance.isMaxLevel == false)
                {
                    confirmButton.gameObject.SetActive(false);
                    yesButton.gameObject.SetActive(true);
                }

                levelupParticleSystem.PlayEffect(() =>
                {
                    isPlayingPS = false;
                },()=>{
                    isPlayingPS = true;
                });

                // After 0.3 seconds the texts refresh and only Yes is re-enabled; Confirm waits
                // for the next Yes tap.
                DOVirtual.DelayedCall(0.3f, () =>
                {
                    UpdateUI();
                    yesButton.IsEnabled = true;
                }); 
            }
        }
        else
        {
            UIManager.Instance.ShowNotEnoughGemPopUp(cost);
        }
    }
}
