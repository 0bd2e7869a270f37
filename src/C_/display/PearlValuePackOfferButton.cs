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
        particleSystemContainer.DOLocalRotate(new Vector3(0, 0, -270), 1, RotateMode.FastBeyond360).SetRelative().SetEase(Ease.Linear).SetLoops(-1, LoopType.Incremental);
    }

    private void Update()
    {
        if (IsEnabled && isCountingDown)
        {
            timeRemaining -= Time.deltaTime;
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
        particleSystemContainer.DOKill();
    }

    public void CheckRemainingTime()
    {
        isCountingDown = MonoSingleton<TimeManager>.Instance.IsServerTimeSync && MonoSingleton<PromotionManager>.Instance.IsPromotionActive(PROMOTION_ID);
        timeRemaining = isCountingDown ? MonoSingleton<PromotionManager>.Instance.GetPromotionRemainingTime(PROMOTION_ID) : 0f;
        timeText.SetText(isCountingDown ? DateTimeEx.SecondsToHourMinutesString(timeRemaining) : "--:--:--");
    }
}
