/*
 * Base for purchase buttons. It adds cost and label texts to a ToggleSpriteButton and keeps the
 * cost background's enabled state in step with the button. Cost updates accept an int, a BigNumber
 * or a ready string. The int form widens to BigNumber, and a positive BigNumber is formatted with
 * ToGameDisplayString and passed to the string form, which shows the icon cost and hides the
 * zero-cost label.
 */
using UnityEngine;

public class BuyButton : ToggleSpriteButton
{
	public ToggleSprite costBackgroundToggleSprite;
	public IconText costIconText;
	public tk2dTextMesh buttonText1;
	public tk2dTextMesh buttonText2;
	public tk2dTextMesh zeroCostText;
	public int upgradeLevels = 1;


    public override bool IsEnabled {
		get {
			return base.IsEnabled;
		}
		set {
			base.IsEnabled = value;

			// Also toggle the cost background
			if (costBackgroundToggleSprite != null)
			{
				costBackgroundToggleSprite.IsEnabled = value;
			}
		}
	}

	public void UpdateCostText(int cost) {
		UpdateCostText((BigNumber)cost);
	}

	public void UpdateCostText(BigNumber cost) {
		// A zero or negative cost shows the zero-cost label only when one is assigned. Without
		// that label, it is formatted and shown as an ordinary cost.
		if (cost <= BigNumber.ZERO && zeroCostText != null) {
			zeroCostText.gameObject.SetActiveWithCheck(true);
			costIconText.gameObject.SetActiveWithCheck(false);
		} else {
			if (zeroCostText != null) {
				zeroCostText.gameObject.SetActiveWithCheck(false);
			}
			costIconText.gameObject.SetActiveWithCheck(true);
			UpdateCostText(cost.ToGameDisplayString());
		}
	}

	/// <summary>
	/// Does nothing at all when costIconText is unassigned, leaving the zero-cost label as it was.
	/// </summary>
	public void UpdateCostText(string costText) {
		if (costIconText != null) {
			if (zeroCostText != null) {
				zeroCostText.gameObject.SetActiveWithCheck(false);
			}
			costIconText.gameObject.SetActiveWithCheck(true);
			costIconText.SetText(costText, true, false);
		}
	}

	/// <summary>
	/// Puts a custom string in the zero-cost label. If there is no such label, the string goes to
	/// the icon cost text instead.
	/// </summary>
	public void UpdateZeroCostText(string cost) {
		if (zeroCostText != null) {
			zeroCostText.gameObject.SetActiveWithCheck(true);
			zeroCostText.SetText(cost, true);
			costIconText.gameObject.SetActiveWithCheck(false);
		} else {
			UpdateCostText(cost);
		}
	}

	public void UpdateButtonText1(string text) {
		if (buttonText1 != null) {
			buttonText1.SetText(text, true);
		}
	}

	public void UpdateButtonText2(string text){
		if (buttonText2 != null) {
			buttonText2.SetText(text, true);
		}
	}

	public void HideButtonText1() {
		buttonText1.gameObject.SetActiveWithCheck(false);
	}

	public void ShowButtonText1() {
		buttonText1.gameObject.SetActiveWithCheck(true);
	}

	public void HideButtonText2() {
		buttonText2.gameObject.SetActiveWithCheck(false);
	}

	public void ShowButtonText2() {
		buttonText2.gameObject.SetActiveWithCheck(true);
	}

	public void SetCostTextColor(Color _color)
	{
		costIconText.SetTextColor(_color);
	}

	public void SetButtonText2Color(Color _color)
	{
		if (buttonText2 != null)
		{
			buttonText2.color = _color;
		}
	}

	public void setAllTextColor(Color _color)
	{
		if (buttonText1 != null)
		{
			buttonText1.color = _color;
		}
		if (buttonText2 != null)
		{
			buttonText2.color = _color;
		}
	}
}
