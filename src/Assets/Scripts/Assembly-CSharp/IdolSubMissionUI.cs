/*
 * Shows one idol sub-mission: a localized title formatted with the target, a progress bar with
 * "current / target" text, and an optional reward sprite and count. UpdateProgress sets isMax once
 * the mission reads as full, and after that every later call returns without touching the bar.
 */
using UnityEngine;

public class IdolSubMissionUI : MonoBehaviour
{
	private const string FORMAT = "{0} / {1}";

	public MissionManager.Objective objective;

	public tk2dLocalizedText titleLocalizedText;

	public tk2dSprite missionIcon;

	public tk2dTextMesh progressText;

	public tk2dUIProgressBar progressBar;

	[Header("Reward Section")]
	public tk2dSprite rewardSprite;

	public tk2dTextMesh rewardText;

	/// <summary>
	/// Reset only in Start, so once set the row stays at full for the rest of the component's
	/// lifetime.
	/// </summary>
	private bool isMax;

	private void Start()
	{
		isMax = false;
	}

	public void UpdateMissionTitleText(MissionManager.Mission mission)
	{
		titleLocalizedText.LocalizeTextFormat(mission.Target);
	}

	public void UpdateMissionTitleText(int target)
	{
		titleLocalizedText.LocalizeTextFormat(target);
	}

	public void UpdateProgressBar(float value)
	{
		progressBar.Value = value;
	}

	public void UpdateProgressBarText(string text)
	{
		progressText.SetText(text);
	}

	/// <summary>
	/// Example: ratio 0.4 with progress 2 of 5 sets the bar to 0.4 and the text to "2 / 5". A ratio
	/// of 1 or more, or either complete flag, writes "5 / 5" and sets isMax. A ratio of 0 or below
	/// writes "0 / 5". A null mission changes nothing.
	/// </summary>
	public void UpdateProgress(MissionManager.Mission mission)
	{
		if (isMax)
		{
			return;
		}
		if (mission != null)
		{
			if (mission.IsTargetComplete || mission.IsMissionComplete)
			{
				UpdateProgressBar(1f);
				UpdateProgressBarText(string.Format(FORMAT, mission.Target, mission.Target));
				isMax = true;
				return;
			}
			float progressRatio = mission.ProgressRatio;
			if (progressRatio > 0f)
			{
				if (progressRatio < 1f)
				{
					UpdateProgressBar(mission.ProgressRatio);
					UpdateProgressBarText(string.Format(FORMAT, mission.CurrentProgress, mission.Target));
				}
				else
				{
					UpdateProgressBar(1f);
					UpdateProgressBarText(string.Format(FORMAT, mission.Target, mission.Target));
					isMax = true;
				}
			}
			else
			{
				UpdateProgressBar(0f);
				UpdateProgressBarText(string.Format(FORMAT, 0, mission.Target));
			}
		}
	}

	public void UpdateRewardText(int number)
	{
		rewardText.SetText(number.ToString());
	}

	public void EnableRewardContents()
	{
		rewardSprite.gameObject.SetActiveWithCheck(true);
		rewardText.gameObject.SetActiveWithCheck(true);
	}

	public void DisableRewardContents()
	{
		rewardSprite.gameObject.SetActiveWithCheck(false);
		rewardText.gameObject.SetActiveWithCheck(false);
	}
}
