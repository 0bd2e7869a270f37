/*
 * Button for a monster gold boost power-up. It subscribes to the power-up's activation events and
 * redraws its active or inactive groups. Update shows the remaining time on each frame while the
 * boost is active.
 */
using UnityEngine;

public class MonsterGoldBoostButton : SpriteButton
{
	public MonsterGoldBoostSpecialPowerUp powerUp;

	public GameObject activeGroup;

	public GameObject inactiveGroup;

	public GameObject availableEffectObject;

	public tk2dTextMesh timeText;

	public GameObject specialGroup;

	private bool hasEffect;

	protected override void Awake()
	{
		base.Awake();
		activeGroup.SetActive(false);
		inactiveGroup.SetActive(false);
		// Starts with the availability effect on, before the first redraw.
		hasEffect = true;
		UpdateButton();
		powerUp.OnActivated += PowerUpActivatedHandler;
		powerUp.OnDeactivated += PowerUpDeactivatedHandler;
	}

	private void Update()
	{
		if (powerUp.IsActive)
		{
			// Up to 3600 seconds is shown as minutes, and longer durations as hours and minutes.
			if (powerUp.DurationRemaining <= 3600f)
			{
				timeText.SetText(powerUp.DurationRemaining.SecondsToMinutesString(), false);
			}
			else
			{
				timeText.SetText(powerUp.DurationRemaining.SecondsToHourMinutesString(), false);
			}
		}
	}

	public void ToggleEffect()
	{
		hasEffect = !hasEffect;
		UpdateButton();
	}

	private void PowerUpActivatedHandler()
	{
		UpdateButton();
	}

	private void PowerUpDeactivatedHandler()
	{
		UpdateButton();
	}

	private void UpdateButton()
	{
		if (powerUp.IsActive)
		{
			activeGroup.SetActive(true);
			inactiveGroup.SetActive(false);
			// While the boost is active the button is disabled, and the special group shows only
			// at level 2.
			IsEnabled = false;
			if (powerUp.level == 2)
			{
				specialGroup.SetActive(true);
			}
			else
			{
				specialGroup.SetActive(false);
			}
			return;
		}
		activeGroup.SetActive(false);
		inactiveGroup.SetActive(true);
		availableEffectObject.SetActiveWithCheck(hasEffect);
		IsEnabled = true;
		specialGroup.SetActive(false);
	}
}
