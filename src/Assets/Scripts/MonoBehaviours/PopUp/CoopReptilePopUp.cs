/*
 * Runs the co-op battle selection popup. Init wires the difficulty selectors and the three buttons
 * once. Each time the popup is shown, it refreshes the reptile progress, the level locks and the
 * cooldown panels, and while no free entry is available a one-second tick counts down the
 * remaining time. The chosen difficulty is kept in selectedLevelSelector, which the selection
 * handlers share with StartCoopBattle. Starting a battle first runs local checks (server time
 * sync, cheater flag, free-entry availability), then makes an asynchronous server call whose
 * result either saves and enters co-op mode or shows an error popup.
 */
using System;
using UnityEngine;
using Evmevan;

public class CoopReptilePopUp : PopUp
{
	/// <summary>
	/// Gem price of a paid entry; it is shown on both fight-now buttons and deducted by the confirm
	/// handler.
	/// </summary>
	const int FIGHT_NOW_COST = 100;

	/// <summary>
	/// Difficulty buttons in level order: element i is initialised as level i + 1, which
	/// SelectDifficultyLevel(int) relies on to map levels back to indices.
	/// </summary>
	public CoopLevelSelector[]  coopLevelSelector;

	//Displayed reptiles
	public ToggleSprite[]      reptileCountIndicator;
	public tk2dTextMesh        specialReptileTitle;
	public tk2dTextMesh        specialReptileDescription;
	public Transform           specialReptileThumbnailContainer;

	public tk2dTextMesh        cooldownTimeText;
    public SpriteButton fightButton;
    public BuyButton    fightNowButton, confirmFightNowButton;

	public GameObject cooldownReadyPanel;
	public GameObject cooldownNotReadyPanel;

	public ToggleSprite bossMonsterBackgroundToggleSprite;
	public ToggleSprite bossMonsterButtonToggleSprite;

	public GameObject doubleExpIconObject;

	/// <summary>
	/// True while the cooldown countdown runs. It is set when the popup is shown without a free
	/// entry and cleared by the one-second tick once an entry becomes available.
	/// </summary>
	bool isUpdating = false;

	/// <summary>
	/// Currently chosen difficulty, kept disabled so it reads as pressed; StartCoopBattle reads its
	/// SelectorLevel, so a selection must exist before a battle starts.
	/// </summary>
	CoopLevelSelector selectedLevelSelector;

	public override bool Init()
	{
		if (base.Init())
        {
            fightNowButton.UpdateCostText(FIGHT_NOW_COST);
            confirmFightNowButton.UpdateCostText(FIGHT_NOW_COST);

            for (int i = 0; i < coopLevelSelector.Length; i++)
			{
				coopLevelSelector[i].Init(i + 1);
                coopLevelSelector[i].OnClickUIItem += CoopLevelSelectedHandler;
            }

            // Restores the difficulty stored in CoopManager; a level outside the selector array
            // leaves the current selection unchanged.
            SelectDifficultyLevel(CoopManager.Instance.SelectedDifficulty);

            fightButton.OnClick += FightButtonClickHandler;
            fightNowButton.OnClick += FightNowButtonClickHandler;
            confirmFightNowButton.OnClick += ConfirmFightNowButtonClickHandler;

            // The handler does nothing unless isUpdating is set, so subscribing once here is
            // enough for every later show.
            PollingHelper.Instance.OnOneSecondInterval += PollingHelperOneSecondUpdate;

            return true;
        }
        return false;
	}

	/// <summary>
	/// When the free entry becomes available, this swaps to the ready panel and stops the
	/// countdown; until then it only rewrites the remaining time.
	/// </summary>
	void PollingHelperOneSecondUpdate()
	{
		if (isUpdating)
		{
			if (CoopManager.Instance.IsFreeEntryAvailable)
			{
				UpdateReadyPanels();
				isUpdating = false;
			}
			else
			{
				UpdateCooldownTimeText();
			}
		}
	}

    void ConfirmFightNowButtonClickHandler()
    {
        // Both the displayed and the real gem balances must cover the cost, and both are reduced
        // by the same amount so they stay in step.
        if (PlayerSystem.Instance.DisplayedGems >= FIGHT_NOW_COST && PlayerSystem.Instance.Gems >= FIGHT_NOW_COST)
        {
            PlayerSystem.Instance.AddGems(-FIGHT_NOW_COST);
            PlayerSystem.Instance.AddDisplayedGems(-FIGHT_NOW_COST);

            // Paid entry bypasses the free-entry check in StartCoopBattle and the GiveFreeEntry
            // call in its server callback.
            StartCoopBattle(true);

            AnalyticsManager.SendResourceEvent(AnalyticsManager.ResourceFlowType.Sink, "Pearl", FIGHT_NOW_COST, "CoopMode", "CoopFightNow");

			// Because of the else-if, at most one paying-user event is sent, and the first event
			// takes precedence when both are active.
			if (EventsManager.Instance.CheckIsEventActive("EASTER2018_COOP", true))
			{
				AnalyticsManager.SendUniqueDesignEvent("EASTER2018_COOP_PAY", "Events:EASTER2018_COOP:PayingUser");
			}
			else if (EventsManager.Instance.CheckIsEventActive("CNY2018_COOP2", true))
			{
				AnalyticsManager.SendUniqueDesignEvent("CNY2018_COOP2_PAY", "Events:CNY2018_COOP2:PayingUser");
			}
        }
        else
        {
            UIManager.Instance.ShowNotEnoughGemPopUp(FIGHT_NOW_COST);
        }
    }

    /// <summary>
    /// The first press only swaps in the confirm button; gems are charged only when the confirm
    /// button is pressed.
    /// </summary>
    void FightNowButtonClickHandler()
    {
        fightNowButton.gameObject.SetActiveWithCheck(false);
        confirmFightNowButton.gameObject.SetActiveWithCheck(true);
    }

    void FightButtonClickHandler()
    {
        StartCoopBattle();
    }

    void CoopLevelSelectedHandler(tk2dUIItem uiItem)
    {
        // If the clicked item has no CoopLevelSelector, the null is ignored and the old selection
        // stays.
        SelectDifficultyLevel(uiItem.GetComponent<CoopLevelSelector>());
    }

    protected override void PrepareBeforeShowPopUp()
	{
		base.PrepareBeforeShowPopUp();

		// Reapplying the same selector enables and then disables it again, so the pressed look is
		// restored after any outside changes.
		SelectDifficultyLevel(selectedLevelSelector);

        // The returned flag reports whether the special boss data changed; only then are the boss
        // name and thumbnail rebuilt.
        bool isSpecialBossUpdated = MonsterSystem.Instance.RecheckCurrentCoopBossData(TimeManager.Instance.ServerUtcTime, EventsManager.Instance.CheckIsEventActive("HLWN2018_COOPMONSTER", true));
        UpdateReptilePanel(isSpecialBossUpdated);

		UpdateReadyPanels();
		UpdateSelectors();

		// The countdown starts only while waiting for a free entry, and the time is written at
		// once instead of after the first tick.
		if (CoopManager.Instance.IsFreeEntryAvailable)
		{
			isUpdating = false;
		}
		else
		{
			isUpdating = true;
			UpdateCooldownTimeText();
		}

		if (EventsManager.Instance.CheckIsEventActive("2XEXP", true))
		{
			doubleExpIconObject.SetActiveWithCheck(true);
		}
		else
		{
			doubleExpIconObject.SetActiveWithCheck(false);
		}
	}

	/// <summary>
	/// Re-enables the previous button and disables the new one, so one selector appears pressed; a
	/// null selector keeps the old selection.
	/// </summary>
	void SelectDifficultyLevel(CoopLevelSelector selector)
	{
		if (selector != null)
		{
			if (selectedLevelSelector != null)
			{
				selectedLevelSelector.IsEnabled = true;
			}

			selectedLevelSelector = selector;
			selector.IsEnabled = false;
		}
	}

	/// <summary>
	/// Converts a 1-based level to an array index, e.g. level 3 selects coopLevelSelector[2];
	/// levels whose index HasIndex rejects are ignored.
	/// </summary>
	void SelectDifficultyLevel(int level)
	{
		if (coopLevelSelector.HasIndex(level - 1))
		{
			SelectDifficultyLevel(coopLevelSelector[level - 1]);
		}
	}

	void StartCoopBattle(bool isPaidEntry = false)
	{
		if (!TimeManager.Instance.IsServerTimeSync)
        {
			PopUpManager.Instance.ShowPopUp(PopUpManager.PopUpType.INTERNET_REQUIRED);
            return;
        }

		if (PlayerSystem.Instance.IsCheater)
		{
			PopUpManager.Instance.ShowPopUp(PopUpManager.PopUpType.CHEATER);
			return;
		}

		// A free attempt during cooldown only refreshes the panels, which also resets the
		// fight-now buttons to their first step.
		if (!isPaidEntry && !CoopManager.Instance.IsFreeEntryAvailable)
		{
			UpdateReadyPanels();
            return;
		}

		CoopManager.Instance.SetDifficulty(selectedLevelSelector.SelectorLevel);

		// The overlay stays up when co-op mode is entered; every listed failure branch below hides
		// it.
		UIManager.Instance.ShowProcessingOverlay();
		CoopManager.Instance.EnterCoopBattle(CustomCreatureManager.Instance.InitNewCoopHelper, result =>
		{
			switch (result)
			{
				case CoopManager.ServerResult.SUCCESS:

					bool canEnter = false;

					if (isPaidEntry)
					{
						canEnter = true;
					}
					else if (CoopManager.Instance.GiveFreeEntry())
					{
						canEnter = true;
					}
					else
					{
						canEnter = false;
					}

					if (canEnter)
					{
						// The game is saved before switching into co-op mode.
						GameManager.Instance.SaveGame(true);
						CoopGameManager.Instance.EnterCoopMode();
						if (isPaidEntry)
						{
							AnalyticsManager.SendDesignEvent("Coop:Start:Paid");
						}
						else
						{
							AnalyticsManager.SendDesignEvent("Coop:Start:Free");
						}
					}
					else
					{
						UIManager.Instance.HideProcessingOverlay();
					}

					break;
				case CoopManager.ServerResult.CHEATER:
					PopUpManager.Instance.ShowPopUp(PopUpManager.PopUpType.CHEATER);
					UIManager.Instance.HideProcessingOverlay();
					break;

				case CoopManager.ServerResult.FEATURE_NOT_AVAILABLE:
					PopUpManager.Instance.ShowPopUp(PopUpManager.PopUpType.ERROR);
					UIManager.Instance.HideProcessingOverlay();
					break;

				case CoopManager.ServerResult.NO_INTERNET:
					PopUpManager.Instance.ShowPopUp(PopUpManager.PopUpType.INTERNET_REQUIRED);
					UIManager.Instance.HideProcessingOverlay();
					break;

                case CoopManager.ServerResult.VERSION_MISMATCH:
                    // The dialog's OK action saves the game, opens a URL and quits the
                    // application.
                    PluginAgent.Instance.callDialogBox(Language.Get("ui_dialog_update_title", Language.SHEET_GAME), Language.Get("ui_dialog_update_message", Language.SHEET_GAME), Language.Get("ui_text_ok", Language.SHEET_GAME),
                        new Action(() =>
                    {
                        GameManager.Instance.SaveGame(false);
                        Application.OpenURL("migamecenter://details?gid=YOUR_GAME_ID");
                        Application.Quit();
                    }), false);
                    UIManager.Instance.HideProcessingOverlay();
                    Debug.Log("Version Outdated!");
                    break;
                case CoopManager.ServerResult.FAILED:
					PopUpManager.Instance.ShowPopUp(PopUpManager.PopUpType.ERROR);
					UIManager.Instance.HideProcessingOverlay();
					break;
			}
		});
	}

	/// <summary>
	/// Shows the ready panel when a free entry exists; otherwise shows the cooldown panel and
	/// returns the paid-entry buttons to the unconfirmed step, cancelling any pending confirmation.
	/// </summary>
	void UpdateReadyPanels()
	{
		if (CoopManager.Instance.IsFreeEntryAvailable)
		{
            cooldownReadyPanel.SetActiveWithCheck(true);
			cooldownNotReadyPanel.SetActiveWithCheck(false);
		}
		else
		{
            cooldownReadyPanel.SetActiveWithCheck(false);
            cooldownNotReadyPanel.SetActiveWithCheck(true);

            fightNowButton.gameObject.SetActiveWithCheck(true);
            confirmFightNowButton.gameObject.SetActiveWithCheck(false);
        }
	}

    /// <summary>
    /// Lights the first NormalReptileKillCount indicators, e.g. 2 kills with 5 indicators turns on
    /// indices 0 and 1.
    /// </summary>
    void UpdateReptilePanel(bool isSpecialBossUpdated)
    {
        for (int i = 0; i < reptileCountIndicator.Length; i++)
        {
			if (i < CoopManager.Instance.NormalReptileKillCount)
			{
				reptileCountIndicator[i].IsEnabled = true;
			}
			else
			{
				reptileCountIndicator[i].IsEnabled = false;
			}
        }

        if (isSpecialBossUpdated)
        {
            specialReptileTitle.SetLanguageFormatText("ui_popup_coopreptile_textformat_specialreptilename", Language.SHEET_GAME,
                MonsterSystem.Instance.CurrentSpecialMonsterData.Name);
            // The old thumbnail is cleared before the new one is instantiated, so the container
            // holds only one.
            specialReptileThumbnailContainer.ClearChildren();

			GameObject      monsterObject = Instantiate(Resources.Load<GameObject>(MonsterSystem.Instance.CurrentSpecialMonsterData.monsterSpritePath));
			monsterObject.transform.SetParent(specialReptileThumbnailContainer);
            monsterObject.transform.localPosition = Vector3.zero;
        }

        // Below the boss threshold, the description shows the kills still needed (e.g. a threshold
        // of 5 with 2 kills shows 3) and the boss sprites stay off.
        if (CoopManager.Instance.NormalReptileKillCount < CoopManager.REPTILES_BEFORE_BOSS)
        {
            specialReptileDescription.SetLanguageFormatText("ui_popup_coopreptile_textformat_reptileneeded", Language.SHEET_GAME,
				CoopManager.REPTILES_BEFORE_BOSS - CoopManager.Instance.NormalReptileKillCount);
            bossMonsterBackgroundToggleSprite.IsEnabled = false;
            bossMonsterButtonToggleSprite.IsEnabled = false;
        }
        else
        {
            specialReptileDescription.SetLanguageText("ui_popup_coopreptile_text_specialreptilenow", Language.SHEET_GAME);
            bossMonsterBackgroundToggleSprite.IsEnabled = true;
            bossMonsterButtonToggleSprite.IsEnabled = true;
        }
    }

    void UpdateCooldownTimeText()
	{
		// TimeUntilNextFreeEntry is formatted as a number of seconds.
		cooldownTimeText.SetText(DateTimeEx.SecondsToHourMinutesString(CoopManager.Instance.TimeUntilNextFreeEntry));
	}

	/// <summary>
	/// Both statistics are read once, before the loop, so stat updates made inside it do not affect
	/// this pass.
	/// </summary>
	void UpdateSelectors()
	{
		int highestLevelDefeated = Convert.ToInt32(StatisticsManager.Instance.GetStatistic(StatisticsManager.AllTimeStatisticsType.HighestCoopLevelDefeated));
        int highestLevelUnlocked = Convert.ToInt32(StatisticsManager.Instance.GetStatistic(StatisticsManager.AllTimeStatisticsType.HighestCoopLevelUnlocked));

        for (int i = 0; i < coopLevelSelector.Length; i++)
        {
			// Every selector is told whether the boss is due, using the same threshold as the
			// reptile panel.
			coopLevelSelector[i].UpdateMonster(CoopManager.Instance.NormalReptileKillCount >= CoopManager.REPTILES_BEFORE_BOSS);

            // Indices below the unlocked count are playable, e.g. an unlocked count of 2 opens
            // selectors 0 and 1.
            if (i < highestLevelUnlocked)
            {
                coopLevelSelector[i].SetLocked(false);
            }
            else
            {
                coopLevelSelector[i].SetLocked(true);

                //Updating stat for unlocking
                if (i <= highestLevelDefeated)
                {
                    StatisticsManager.Instance.UpdateStatistic(StatisticsManager.AllTimeStatisticsType.HighestCoopLevelUnlocked, i+1);
                    coopLevelSelector[i].PlayUnlockAnimation();
                }
            }
        }
    }
}
