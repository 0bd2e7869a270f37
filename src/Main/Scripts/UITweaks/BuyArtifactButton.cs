/*
 * Drives the buy-artifact button. The price is recomputed from
 * FormulaCalculations.CalculateBuyArtifactCost and the current artifact count at each use instead
 * of being stored. Start hooks the click and the displayed-relics event, and both lead to
 * CheckNextArtifactCost, which disables the button while displayed relics are below the price. A
 * click deducts relics before buying and refunds them if no artifact comes back.
 */
using UnityEngine;

public class BuyArtifactButton : BuyButton
{
	protected override void Start () {
		OnClickUIItem += ButtonClickedHandler;
		PlayerSystem.Instance.OnDisplayedRelicsUpdated += PlayerRelicsUpdatedHandler;
		CheckNextArtifactCost();
	}

	public void UpdateArtifactCost() {
		int cost = FormulaCalculations.CalculateBuyArtifactCost(MonoSingleton<ArtifactManager>.Instance.ArtifactsCount);
		UpdateCostText(cost);

		if (cost > 0) {
			costBackgroundToggleSprite.gameObject.SetActive(true);
			buttonText1.gameObject.SetActive(true);
			zeroCostText.gameObject.SetActive(false);
			// A positive cost turns click handling back on, and a zero or negative cost turns it
			// off and shows the zero-cost label instead.
			GetUIItem().enabled = true;
		} else {
			costBackgroundToggleSprite.gameObject.SetActive(false);
			buttonText1.gameObject.SetActive(false);
			zeroCostText.gameObject.SetActive(true);
			GetUIItem().enabled = false;
		}

		// Re-evaluates IsEnabled against the new price. For a cost of zero or less IsEnabled
		// becomes true, but the UI item stays disabled from the branch above.
		CheckNextArtifactCost();
	}

	private void ButtonClickedHandler(tk2dUIItem uiItem)
	{
		int cost = FormulaCalculations.CalculateBuyArtifactCost(MonoSingleton<ArtifactManager>.Instance.ArtifactsCount);

		// Both the displayed and the actual relic totals must cover the price, and a non-positive
		// price never buys.
		if (cost > 0 && PlayerSystem.Instance.DisplayedRelics >= (BigNumber)cost && PlayerSystem.Instance.Relics >= new BigNumber(cost))
		{
			// Relics are taken before BuyArtifact runs, so the refund below restores both totals
			// when BuyArtifact returns null.
			PlayerSystem.Instance.AddRelics((BigNumber)(-cost));
			PlayerSystem.Instance.AddDisplayedRelics((BigNumber)(-cost));
			Artifact boughtArtifact = MonoSingleton<ArtifactManager>.Instance.BuyArtifact(cost);

			if (boughtArtifact != null)
			{
				MonoSingleton<UIManager>.Instance.ShowNewArtifact(boughtArtifact);
				UpdateArtifactCost();
				MonoSingleton<GameManager>.Instance.SaveGame(true);
			}
			else //couldn't actually buy
			{
				PlayerSystem.Instance.AddRelics((BigNumber)cost);
				PlayerSystem.Instance.AddDisplayedRelics((BigNumber)cost);
			}
		}
	}

    private void PlayerRelicsUpdatedHandler() {
		CheckNextArtifactCost();
	}

	private void CheckNextArtifactCost() {
		int cost = FormulaCalculations.CalculateBuyArtifactCost(MonoSingleton<ArtifactManager>.Instance.ArtifactsCount);
        // For example, with a price of 50 and 49 displayed relics the button is disabled; at 50 it
        // is enabled.
        if (cost <= 0 || PlayerSystem.Instance.DisplayedRelics >= (BigNumber)cost) {
            IsEnabled = true;
        }
        else {
            IsEnabled = false;
        }
	}
}
