/*
 * Drives one artifact row in a list. AssignArtifact binds the row to an artifact and subscribes to
 * that artifact's updates, to global stat changes and to displayed relic changes. The handlers
 * redraw the row or re-check whether the upgrade is affordable. UpdateDisplay switches between an
 * owned layout and a locked layout, and SetActive resizes the row to match. Clicking the upgrade
 * button spends relics on the number of levels stored in that button. A double click or long press
 * opens an extra upgrade button, which Update hides again a few seconds after the last show or
 * purchase. The click handlers dereference the bound artifact, so AssignArtifact must run before
 * any input.
 */
using UnityEngine;
using System;
using Evmevan;

public class ArtifactItem : MonoBehaviour
{

	public tk2dUIItem listItem;
	public tk2dBaseSprite thumbnailIcon;
	public tk2dBaseSprite frameBackground;
	public tk2dTextMesh nameText;
	public tk2dTextMesh nameTextDisabled;
	public tk2dTextMesh levelText;
	public tk2dTextMesh[] statsTextList;
	public BuyButton upgradeButton;
	public BuyButton[] extraUpgradeButtons;
	public GameObject extraUpgradeButtonsContainer;
	public tk2dUIItemEx upgradeButtonUiItemEx;
    public tk2dUILayout uiLayout;
    public tk2dUILayout enabledLayerLayout;
    public tk2dUILayout disabledLayerLayout;

    public GameObject levelMaxedPanel;

	/// <summary>
	/// Seconds the extra upgrade buttons stay visible after they are shown or after an upgrade is
	/// bought.
	/// </summary>
	public float extraButtonVisibleTime = 3f;

	/// <summary>
	/// Starts far in the past so the hide timeout in Update has already expired before any click.
	/// </summary>
	private float previousUpgradeButtonClickTime = -999f;
	private Artifact assignedArtifact;



	public Artifact AssignedArtifact
	{
		get
		{
			return assignedArtifact;
		}
	}

	/// <summary>
	/// Input handlers are wired in Awake. The extra buttons share the main click handler and differ
	/// only in their upgradeLevels value.
	/// </summary>
	void Awake()
	{
		listItem.OnClickUIItem += ItemClickHandler;
		upgradeButton.OnClickUIItem += UpgradeButtonClickHandler;
		upgradeButtonUiItemEx.OnDoubleClickUIItem += UpgradeButtonDoubleClickHandler;
		upgradeButtonUiItemEx.OnLongPressUIItem += UpgradeButtonLongPressHandler;

		foreach (BuyButton button in extraUpgradeButtons)
		{
			button.OnClickUIItem += UpgradeButtonClickHandler;
		}
	}

	void Start()
	{
		extraUpgradeButtonsContainer.SetActive(false);
	}

	/// <summary>
	/// Hides the extra buttons once the visible time has passed since the last show or purchase.
	/// For example, shown at t=10 with the default of 3, they hide on the first frame where
	/// Time.time ≥ 13.
	/// </summary>
	void Update()
	{
		if (extraUpgradeButtonsContainer.activeSelf && previousUpgradeButtonClickTime + extraButtonVisibleTime <= Time.time)
		{
			extraUpgradeButtonsContainer.SetActive(false);
		}
	}

	/// <summary>
	/// Opens the artifact detail view only for artifacts that have been acquired (level above 0).
	/// </summary>
	private void ItemClickHandler(tk2dUIItem obj)
	{
		if (assignedArtifact.Level > 0)
		{
			MonoSingleton<UIManager>.Instance.DisplayArtifact(assignedArtifact);
		}
	}

	/// <summary>
	/// Must be called before any input reaches the row. The global stat and relic subscriptions
	/// exist only from this point on.
	/// </summary>
	public void AssignArtifact(Artifact artifact)
	{
		assignedArtifact = artifact;
		assignedArtifact.OnUpdated += ArtifactUpdatedHandler;
        MonoSingleton<GlobalStatSystem>.Instance.OnStatsChanged += GlobalStatSystemStatsChangedHandler;
        PlayerSystem.Instance.OnDisplayedRelicsUpdated += RelicUpdatedHandler;
    }

	private void RelicUpdatedHandler()
	{
		UpdateUpgradeButton();
	}

	/// <summary>
	/// Removing delegates that were never added has no effect, so OnDestroy is safe to run even if
	/// AssignArtifact was never called.
	/// </summary>
	private void OnDestroy()
	{
		if (assignedArtifact != null)
		{
			assignedArtifact.OnUpdated -= ArtifactUpdatedHandler;
		}

        if (PlayerSystem.IsInstanceReady)
        {
            PlayerSystem.Instance.OnDisplayedRelicsUpdated -= RelicUpdatedHandler;
        }

        if (MonoSingleton<GlobalStatSystem>.isInstanceReady)
        {
            MonoSingleton<GlobalStatSystem>.Instance.OnStatsChanged -= GlobalStatSystemStatsChangedHandler;
        }

    }

	private void ArtifactUpdatedHandler()
	{
		UpdateDisplay();
	}

	/// <summary>
	/// An owned artifact fills the full layout. Level 0 shows only the name on the locked layout,
	/// and the upgrade button is not touched.
	/// </summary>
	public void UpdateDisplay()
	{
		if (assignedArtifact != null)
		{
			if (assignedArtifact.Level > 0)
			{
                thumbnailIcon.gameObject.SetActive(true);
				thumbnailIcon.SetSprite(assignedArtifact.Icon);
				frameBackground.SetSprite(MonoSingleton<SpriteSettingManager>.Instance.GetArtifactItemFrameSprite(assignedArtifact.parentSet.data.family));
				nameText.SetText(assignedArtifact.Name);

				string text = "";
				if (assignedArtifact.IsLevelMaxed)
				{
					text = string.Format(Language.Get("ui_textformat_level_max_colored", "Game"), assignedArtifact.Level, MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor.ToTk2dTextColorCode(), Color.white.ToTk2dTextColorCode());
				}
				else
				{
					text = string.Format(Language.Get("ui_textformat_level_colored", "Game"), assignedArtifact.Level, MonoSingleton<ColorSettingManager>.Instance.uiStatHighlightColor.ToTk2dTextColorCode(), Color.white.ToTk2dTextColorCode());
				}
				levelText.SetText(text);

				// Text slots beyond the number of stats keep their previous text. Stats beyond the
				// number of slots are not shown.
				Stat[] stats = assignedArtifact.GetStats(true);
				for (int i = 0; i < statsTextList.Length; i++)
				{
					if (stats.Length > i)
					{
						statsTextList[i].SetText(stats[i].GetDescription(true, true));
					}
				}

				UpdateUpgradeButton();
				SetActive(true);
			}
			else
			{
				nameTextDisabled.SetText(assignedArtifact.Name);
				SetActive(false);
			}
		}
	}

	/// <summary>
	/// A maxed artifact shows the max panel instead of the button. A level 0 artifact that is not
	/// maxed leaves both the panel and the button unchanged.
	/// </summary>
	public void UpdateUpgradeButton()
	{
		if (assignedArtifact != null)
		{
			if (assignedArtifact.IsLevelMaxed)
			{
				levelMaxedPanel.SetActive(true);

				upgradeButton.gameObject.SetActive(false);
			}
			else if (assignedArtifact.Level > 0)
			{
				levelMaxedPanel.SetActive(false);

				upgradeButton.gameObject.SetActive(true);

				BigNumber cost = FormulaCalculations.CalculateUpgradeArtifactCost(assignedArtifact);
				upgradeButton.UpdateCostText(cost);

				// MaxLevel 0 is treated as uncapped. Affordability is checked against displayed
				// relics, not the actual balance.
				if (cost <= PlayerSystem.Instance.DisplayedRelics && ((assignedArtifact.MaxLevel == 0) || (assignedArtifact.MaxLevel > assignedArtifact.Level)))
				{
					upgradeButton.IsEnabled = true;
				}
				else
				{
					upgradeButton.IsEnabled = false;
				}
			}

			// The extra buttons are recomputed only while they are visible, so relic changes keep
			// their cost current.
			if (extraUpgradeButtonsContainer.activeSelf)
			{
				UpdateExtraUpgradeButtons();
			}
		}
	}

	/// <summary>
	/// Adds level costs one at a time, up to 10 levels, to find how many levels the player can
	/// afford, then configures at most one extra button. The button is set to buy that many levels
	/// at their summed cost.
	/// </summary>
	private void UpdateExtraUpgradeButtons()
	{
		// find cost of reaching max level or affording next milestone
		int milestonesAffordable = 0;
		int extraLevels = 0;  // available upgrade levels after target levels up
		int buttonCount = 0;	// extra buttons to display
		int targetMilestone = -1;
		int availableLevels = assignedArtifact.MaxLevel - assignedArtifact.Level;
		// Evaluates to 10, the largest batch the extra button can offer.
		int maxIncreases = Mathf.RoundToInt(Mathf.Pow(10, 1));

		BigNumber cost = 0;
		BigNumber tempCost = 0;
		BigNumber costUntilLevelUp = 0;

		for (int i = 0; i < maxIncreases; i++)
		{	// find cost of current level
			tempCost = BigNumber.Round(tempCost + FormulaCalculations.CalculateUpgradeArtifactCost(assignedArtifact.Level + i, assignedArtifact.CostFactorX, assignedArtifact.CostFactorY));
			// The first level that cannot be afforded ends the search. The batch is kept only if
			// at least 2 levels were affordable (i ≥ 2). Its cost is then the running total minus
			// the unaffordable level's cost. With 0 or 1 affordable levels costUntilLevelUp stays
			// 0, so no button is shown.
			if (PlayerSystem.Instance.DisplayedRelics < tempCost)
			{	// cost of next level exceeds funds; +1 for displaying all available upgrade levels in beware to player
				if (i >= Mathf.RoundToInt(maxIncreases * 0.5f) || (i > 1 && i < 5))
				{	// remaining level upgrades exceed half available purchase or very low
					maxIncreases = i;
					costUntilLevelUp = BigNumber.Round(tempCost - FormulaCalculations.CalculateUpgradeArtifactCost(assignedArtifact.Level + i, assignedArtifact.CostFactorX, assignedArtifact.CostFactorY));
					targetMilestone = milestonesAffordable;
				}
				break;
			}
			cost = tempCost;
			extraLevels = i + 1;

			// All 10 levels affordable: the batch is the full 10 and the affordable-milestone
			// count becomes 1.
			if (extraLevels == maxIncreases)
			{
				costUntilLevelUp = cost;
				milestonesAffordable++;
			}

			// Stops at the level cap. For example, at Level 7 with MaxLevel 10, availableLevels is
			// 3. At i=3 the fourth level's cost is subtracted again, leaving the cost of the 3
			// levels up to the cap.
			if (i == availableLevels && assignedArtifact.MaxLevel != 0)
			{
				maxIncreases = i;
				costUntilLevelUp = BigNumber.Round(tempCost - FormulaCalculations.CalculateUpgradeArtifactCost(assignedArtifact.Level + i, assignedArtifact.CostFactorX, assignedArtifact.CostFactorY));
				targetMilestone = milestonesAffordable;
				break;
			}
		}

		// A zero batch cost means no batch was found.
		if (costUntilLevelUp == 0)
		{	// can't afford to increase until next milestone; only display max level button
			maxIncreases = 0;
		}
		else
		{	// display max level button
			buttonCount++;
		}

		if (buttonCount < 1)
		{	// close extra buttons if player can't afford any
			extraUpgradeButtonsContainer.SetActive(false);
		}

		for (int i = 0; i < extraUpgradeButtons.Length; i++)
		{
			if (i < buttonCount)
			{	// display button if affordable
				// Because buttonCount is at most 1, the offset is 0 and only the first button can
				// be shown. It gets the "max" label when the search was cut short by funds or the
				// cap (target 0), and "+N" otherwise.
				int offsetIndex = Mathf.Max((buttonCount - extraUpgradeButtons.Length), 0);
				extraUpgradeButtons[i].upgradeLevels = maxIncreases;
				if (i+offsetIndex == targetMilestone)
				{	// display "max" if affordable
					extraUpgradeButtons[i].UpdateButtonText1(string.Format(Language.Get("ui_textformat_maxincrease", "Game"), extraUpgradeButtons[i].upgradeLevels));
				}
				else
				{	// display "+#" if affordable
					extraUpgradeButtons[i].UpdateButtonText1("+" + extraUpgradeButtons[i].upgradeLevels);
				}
				BigNumber extraButtonCost = costUntilLevelUp;
				extraUpgradeButtons[i].UpdateCostText(extraButtonCost);
				extraUpgradeButtons[i].gameObject.SetActive(true);
			}
			else
			{	// hide button if unaffordable
				extraUpgradeButtons[i].gameObject.SetActive(false);
			}
		}
	}

	private void UpgradeButtonClickHandler(tk2dUIItem uiItem)
	{
		BigNumber cost = 0;

		// Sums the cost of each level the clicked button buys, starting from the current level,
		// then rounds the total once.
		for (int i = 0; i < uiItem.GetComponent<BuyButton>().upgradeLevels; i++)
		{
			cost += FormulaCalculations.CalculateUpgradeArtifactCost(assignedArtifact.Level + i, assignedArtifact.CostFactorX, assignedArtifact.CostFactorY);
		}

		cost = Artifact.Utils.RoundArtifactCost(cost);

		// The purchase needs both the displayed balance and the real balance to cover the cost.
		// The cap check looks only at the current level.
		if (cost <= PlayerSystem.Instance.DisplayedRelics && cost <= PlayerSystem.Instance.Relics)
		{
			if ((assignedArtifact.MaxLevel == 0) || (assignedArtifact.MaxLevel > assignedArtifact.Level))
			{
				// Both balances are reduced by the same amount so they stay in step.
				PlayerSystem.Instance.AddRelics(-cost);
				PlayerSystem.Instance.AddDisplayedRelics(-cost);
				MonoSingleton<ArtifactManager>.Instance.UpgradeArtifact(assignedArtifact, cost, uiItem.GetComponent<BuyButton>().upgradeLevels);
				UpdateDisplay();
				// The level-up effect plays 67.5 units below the frame and is parented to this
				// row.
				MonoSingleton<EffectsManager>.Instance.PlayEffect(EffectsManager.Effects.Artifact_LevelUp2, frameBackground.transform.position + new Vector3(0, -67.5f, 0), null, null, this.transform);

				// Restarts the hide timer so the extra buttons stay open during repeated
				// purchases.
				previousUpgradeButtonClickTime = Time.time;
			}
		}
	}

	private void UpgradeButtonLongPressHandler(tk2dUIItem uiItem)
	{
		// Exit and Release end the press state before the extra buttons open. A disabled button
		// does nothing.
		if (uiItem.GetComponent<SpriteButton>().IsEnabled)
		{
			uiItem.Exit();
			uiItem.Release();

			ShowExtraUpgradeButtons();
		}
	}

	private void UpgradeButtonDoubleClickHandler(tk2dUIItem uiItem)
	{
		if (uiItem.GetComponent<SpriteButton>().IsEnabled)
		{
			ShowExtraUpgradeButtons();
		}
	}

	private void ShowExtraUpgradeButtons()
	{
		UpdateExtraUpgradeButtons();

		extraUpgradeButtonsContainer.SetActive(true);
		previousUpgradeButtonClickTime = Time.time;
	}

    /// <summary>
    /// Only one layer is visible at a time. The row's bounds take that layer's height so list
    /// spacing follows the state.
    /// </summary>
    public void SetActive(bool active)
    {
        if (active)
        {
            enabledLayerLayout.gameObject.SetActive(true);
            disabledLayerLayout.gameObject.SetActive(false);
            uiLayout.SetBoundsHeight(enabledLayerLayout.GetBoundsHeight());
        }
        else
        {
            enabledLayerLayout.gameObject.SetActive(false);
            disabledLayerLayout.gameObject.SetActive(true);
            uiLayout.SetBoundsHeight(disabledLayerLayout.GetBoundsHeight());
        }
    }

    /// <summary>
    /// Redraws the whole row, including stat descriptions, only for the artifact damage increase
    /// stat.
    /// </summary>
    private void GlobalStatSystemStatsChangedHandler(Stat.Type statType)
    {
        if(statType == Stat.Type.ArtifactDamageIncrease)
        {
            UpdateDisplay();
        }
    }
}
