/*
 * Shows the coop defeat dialog, which offers a paid revive or leaving coop mode. Reviving takes
 * two presses: the revive button only swaps itself for the confirm button, and only confirm spends
 * the cost. PrepareBeforeShowPopUp puts the revive button back before each showing. ShowPopUp
 * grows the frame in from almost nothing after a one-second delay.
 */
using DG.Tweening;
using UnityEngine;

public class CoopBattleFailPopUp : PopUp
{
	public SpriteButton cancelButton;

	public BuyButton reviveButton;

	public BuyButton confirmButton;

	public Transform mainFrameTransform;

	public override bool Init()
	{
		if (base.Init())
		{
			cancelButton.OnClick += CancelButtonClickHandler;
			reviveButton.OnClick += ReviveButtonClickHandler;
			confirmButton.OnClick += ConfirmButtonClickHandler;
			return true;
		}
		return false;
	}

	private void ConfirmButtonClickHandler()
	{
		// Both the displayed and the real gem counts must be at least 100, and both are reduced
		// together. For example, 100 passes, while 99 opens the not-enough-gems popup for 100
		// instead.
		if (PlayerSystem.Instance.DisplayedGems >= 100 && PlayerSystem.Instance.Gems >= 100)
		{
			PlayerSystem.Instance.AddGems(-100);
			PlayerSystem.Instance.AddDisplayedGems(-100);
			MonoSingleton<CoopGameManager>.Instance.TriggerRevive();
			AnalyticsManager.SendResourceEvent(AnalyticsManager.ResourceFlowType.Sink, "Pearl", 100f, "CoopMode", "CoopRevive");
			// At most one paying-user event is sent, and the Easter event is checked before the
			// CNY one.
			if (MonoSingleton<EventsManager>.Instance.CheckIsEventActive("EASTER2018_COOP", true))
			{
				AnalyticsManager.SendUniqueDesignEvent("EASTER2018_COOP_PAY", "Events:EASTER2018_COOP:PayingUser");
			}
			else if (MonoSingleton<EventsManager>.Instance.CheckIsEventActive("CNY2018_COOP2", true))
			{
				AnalyticsManager.SendUniqueDesignEvent("CNY2018_COOP2_PAY", "Events:CNY2018_COOP2:PayingUser");
			}
			HidePopUp(isSilent: false);
		}
		else
		{
			MonoSingleton<UIManager>.Instance.ShowNotEnoughGemPopUp(100);
		}
	}

	private void ReviveButtonClickHandler()
	{
		reviveButton.gameObject.SetActiveWithCheck(false);
		confirmButton.gameObject.SetActiveWithCheck(true);
	}

	private void CancelButtonClickHandler()
	{
		HidePopUp(isSilent: false);
		MonoSingleton<CoopGameManager>.Instance.LeaveCoopMode();
	}

	protected override void PrepareBeforeShowPopUp()
	{
		base.PrepareBeforeShowPopUp();
		reviveButton.UpdateCostText(100);
		confirmButton.UpdateCostText(100);
		reviveButton.gameObject.SetActiveWithCheck(true);
		confirmButton.gameObject.SetActiveWithCheck(false);
	}

	public override void ShowPopUp(bool isSilent = false)
	{
		base.ShowPopUp(isSilent);
		// Scaled to a tiny non-zero size rather than zero, then tweened to full size.
		mainFrameTransform.localScale = Vector3.one * 1e-05f;
		mainFrameTransform.gameObject.SetActiveWithCheck(true);
		mainFrameTransform.DOScale(Vector3.one, 0.5f).SetEase(Ease.InOutCubic).SetDelay(1f);
	}
}
