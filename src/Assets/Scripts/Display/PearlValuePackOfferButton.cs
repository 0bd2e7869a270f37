/*
 * Drives the pearl value pack offer button: its particle container spins without end, and while
 * the promotion has a known expiry the button shows a countdown. Enabling the button runs
 * CheckRemainingTime, which fetches the remaining time once. Update then counts that time down by
 * frame time; once it drops below zero, Update stops and asks UIManager to hide the button.
 */
using DG.Tweening;
using UnityEngine;

public class PearlValuePackOfferButton : SpriteButton
{
    private const string PROMOTION_ID = "PEARLOFFERPACK";

    public Transform particleSystemContainer;

    public tk2dTextMesh timeText;

    private float timeRemaining;

    private bool isCountingDown;

    public override bool IsEnabled
    {
        get { return base.IsEnabled; }
        set
        {
            base.IsEnabled = value;
            if (value)
            {
                CheckRemainingTime();
            }
        }
    }

    protected override void Start()
    {
        base.Start();
        // Turns -270° more each second at a linear rate, repeating forever with each loop added to
        // the last.
        particleSystemContainer.DOLocalRotate(new Vector3(0, 0, -270), 1, RotateMode.FastBeyond360).SetRelative().SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
    }

    private void Update()
    {
        if (IsEnabled && isCountingDown)
        {
            timeRemaining -= Time.deltaTime;
            // The time is clamped so the last frame shows 00:00:00 rather than a negative time.
            timeText.SetText(DateTimeEx.SecondsToHourMinutesString(Mathf.Max(timeRemaining, 0f)));
            if (timeRemaining < 0f)
            {
                isCountingDown = false;
                MonoSingleton<UIManager>.Instance.HidePearlValuePackOfferButton(true);
            }
        }
    }

    private void OnDestroy()
    {
        // Stops the endless rotation tween when the button is destroyed.
        particleSystemContainer.DOKill();
    }

    // The countdown runs once the offer's 72 h are fixed (its screen's first show)
    public void CheckRemainingTime()
    {
        PromotionManager promotions = MonoSingleton<PromotionManager>.Instance;
        isCountingDown = MonoSingleton<TimeManager>.Instance.IsServerTimeSync && promotions.IsPromotionActive(PROMOTION_ID) && promotions.GetPromotionByPromotionId(PROMOTION_ID).expireDate.HasValue;
        timeRemaining = isCountingDown ? promotions.GetPromotionRemainingTime(PROMOTION_ID) : 0f;
        timeText.SetText(isCountingDown ? DateTimeEx.SecondsToHourMinutesString(timeRemaining) : "--:--:--");
    }
}
