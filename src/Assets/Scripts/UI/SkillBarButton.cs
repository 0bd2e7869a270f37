using UnityEngine;

// A power-up's button on the HUD's skill bar: activates it when it can; shows its time left while active and its
// cooldown while cooling down; locked while the power-up is at level 0
public class SkillBarButton : SpriteButton
{
    public tk2dTextMesh timeText;
    public GameObject lockIcon;

    private PowerUp powerUp;

    public void Init(PowerUp powerUp)
    {
        this.powerUp = powerUp;
        OnClick += ClickHandler;
    }

    private void Update()
    {
        lockIcon.SetActiveWithCheck(powerUp.IsLocked);
        IsEnabled = powerUp.CanActivate();
        float seconds = powerUp.IsActive ? powerUp.DurationRemaining : powerUp.CooldownRemaining;
        timeText.SetText(seconds > 0f ? seconds.SecondsToMinutesString() : string.Empty, false);
    }

    private void ClickHandler()
    {
        powerUp.Activate();
    }
}
