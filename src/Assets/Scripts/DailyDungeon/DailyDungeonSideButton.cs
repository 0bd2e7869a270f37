/*
 * Side button that shows the daily dungeon's state, rechecked once per second through
 * PollingHelper: available, completed, or neither. Until server time is synced it always shows the
 * not-available look. ToggleEffect flips whether the available glow may show, then rechecks at
 * once so the change is visible without waiting for the next tick.
 */
using UnityEngine;

public class DailyDungeonSideButton : SpriteButton
{
    public GameObject incompleteObject;
    public GameObject availableEffectObject;
    public GameObject completedObject;

    bool hasEffect;
    protected override void Start()
    {
        base.Start();
        // The glow starts allowed, so the first available tick shows the effect.
        hasEffect = true;
        PollingHelper.Instance.OnOneSecondInterval += PollingHelperOneSecondIntervalHandler;
    }

    private void OnDestroy()
    {
        // The handler is removed only while the polling instance reports ready, so Instance is not
        // touched once it is gone.
        if (PollingHelper.isInstanceReady)
        {
            PollingHelper.Instance.OnOneSecondInterval -= PollingHelperOneSecondIntervalHandler;
        }
    }

    private void PollingHelperOneSecondIntervalHandler()
    {
        // Without synced server time the dungeon state isn't used, and the button falls back to
        // the not-available look.
        if (TimeManager.Instance.IsServerTimeSync == false)
        {
            SetStatusNotAvailable();
            return;
        }
        if (DailyDungeonManager.Instance.IsAvailable)
        {
            SetStatusAvailable();
        }
        else if (DailyDungeonManager.Instance.IsBossDefeated)
        {
            // A defeated boss counts only when the dungeon is not also available; availability
            // takes priority.
            SetStatusCompleted();
        }
        else
        {
            SetStatusNotAvailable();
        }
    }

    public void ToggleEffect()
    {
        hasEffect = !hasEffect;
        PollingHelperOneSecondIntervalHandler();
    }

    public void SetStatusAvailable()
    {
        incompleteObject.SetActiveWithCheck(true);
        completedObject.SetActiveWithCheck(false);
        // The glow appears only when the dungeon is available and hasEffect is set.
        availableEffectObject.SetActiveWithCheck(hasEffect);
    }

    public void SetStatusNotAvailable()
    {
        incompleteObject.SetActiveWithCheck(true);
        completedObject.SetActiveWithCheck(false);
        availableEffectObject.SetActiveWithCheck(false);
    }

    public void SetStatusCompleted()
    {
        // The effect object is not changed here.
        incompleteObject.SetActiveWithCheck(false);
        completedObject.SetActiveWithCheck(true);
    }
}
