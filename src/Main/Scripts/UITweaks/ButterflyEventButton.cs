/*
 * Shows the number of fairy event rewards still left on a sprite button, and shows the alert icon
 * only when that number is above zero. Init hooks step completion of both the standard and endless
 * missions to refresh the count, then refreshes once, and GetMission picks which mission is
 * counted.
 */
using UnityEngine;

public class ButterflyEventButton : SpriteButton
{
	public AlertIcon alertIcon;
	public tk2dTextMesh alertText;

	protected override void Awake() {
		base.Awake();
	}

	public void Init() {
		MonoSingleton<MissionManager>.Instance.FairyEventMission.OnStepComplete += UpdateAlertText;
		MonoSingleton<MissionManager>.Instance.FairyEventEndlessMission.OnStepComplete += UpdateAlertText;

		UpdateAlertText();
	}

	public void UpdateAlertText() {
		MissionManager.Mission mission = GetMission();
		int leftRewardCount = mission.RewardsLeftCount;

		if (leftRewardCount > 0) {
			ToggleAlertIcon(true);
			alertText.SetText(leftRewardCount.ToString(), true);
		} else {
			ToggleAlertIcon(false);
			// The count is still written when it is zero, so the label reads 0 while the icon is
			// hidden.
			alertText.SetText(leftRewardCount.ToString(), true);
		}
	}

	private void ToggleAlertIcon(bool isActive) {
		alertIcon.gameObject.SetActiveWithCheck(isActive);
	}

	public MissionManager.Mission GetMission() {
		// If default event mission is not complete, return it
		if (!MonoSingleton<MissionManager>.Instance.FairyEventMission.IsMissionComplete || MonoSingleton<MissionManager>.Instance.FairyEventMission.RewardsLeftCount > 0) {
			// The standard mission stays selected even when complete, as long as it still has
			// rewards left.
			return MonoSingleton<MissionManager>.Instance.FairyEventMission;
		}

		// Else, return the endless version of it
		return MonoSingleton<MissionManager>.Instance.FairyEventEndlessMission;
	}
}
