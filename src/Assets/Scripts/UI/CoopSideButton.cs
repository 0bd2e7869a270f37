/*
 * Once a second, through PollingHelper, it shows the glow when server time is synced and a free
 * coop entry is available. Otherwise it shows the time left until the next free entry in hours and
 * minutes.
 */
using UnityEngine;

// Sits beside the HUD's coop SpriteButton: glows while a free coop fight is ready, else counts down to it
public class CoopSideButton : MonoBehaviour
{
    public GameObject availableEffectObject;

    public tk2dTextMesh timeText;

    /// <summary>
    /// Lets ToggleEffect suppress the glow while the timer logic keeps running.
    /// </summary>
    private bool hasEffect = true;

    private void Start()
    {
        PollingHelper.Instance.OnOneSecondInterval += PollingHelperOneSecondIntervalHandler;
    }

    private void OnDestroy()
    {
        if (PollingHelper.isInstanceReady)
        {
            PollingHelper.Instance.OnOneSecondInterval -= PollingHelperOneSecondIntervalHandler;
        }
    }

    private void PollingHelperOneSecondIntervalHandler()
    {
        // Until server time is synced, the entry counts as not free, so the timer shows.
        bool isFree = MonoSingleton<TimeManager>.Instance.IsServerTimeSync && MonoSingleton<CoopManager>.Instance.IsFreeEntryAvailable;
        availableEffectObject.SetActiveWithCheck(hasEffect && isFree);
        timeText.gameObject.SetActiveWithCheck(!isFree);
        if (!isFree)
        {
            timeText.SetText(DateTimeEx.SecondsToHourMinutesString(MonoSingleton<CoopManager>.Instance.TimeUntilNextFreeEntry));
        }
    }

    public void ToggleEffect()
    {
        hasEffect = !hasEffect;
        // Applies the toggle at once instead of waiting for the next one-second tick.
        PollingHelperOneSecondIntervalHandler();
    }
}
