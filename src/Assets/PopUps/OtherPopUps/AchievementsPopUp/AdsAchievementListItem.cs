/*
 * Shows the watch-ad mission's current step, its progress and its pearl reward, and lets the
 * player claim that step. Init must run once to hook the claim button. A claim marks the step
 * claimed in MissionManager and adds the pearls to the real balance. It then sends an analytics
 * source event, plays the gem burst and redraws the row.
 */
using UnityEngine;
using Evmevan;

// The "watch videos" achievement, kept by MissionManager's watch-ad mission: each step reached pays pearls.
public class AdsAchievementListItem : MonoBehaviour
{
    public tk2dTextMesh titleText;
    public tk2dTextMesh progressText;
    public tk2dUIProgressBar progressBar;
    public tk2dTextMesh rewardText;
    public SpriteButton claimButton;
    public int rewardGems = 10;

    public void Init()
    {
        claimButton.OnClick += ClaimButtonClickHandler;
    }

    public void UpdateProgress()
    {
        MissionManager.Mission mission = MonoSingleton<MissionManager>.Instance.WatchAdMission;
        // While a step waits, the row shows the step that Claim pays
        int target = mission.targets[Mathf.Min(mission.ClaimedRewardsCount, mission.targets.Length - 1)];
        // The progress text never shows more than the target. For example, targets {5, 10, 20}
        // with 1 reward claimed give target 10. With 3 claimed the index clamps to 2, and the
        // target is 20.
        int progress = Mathf.Min(mission.CurrentProgress, target);
        titleText.SetText(string.Format(Language.Get("ui_achievement_adswatched", Language.SHEET_GAME), target));
        progressText.SetText(string.Format("{0} / {1}", progress, target));
        progressBar.Value = (float)progress / target;
        rewardText.SetText(string.Format(Language.Get("ui_textformat_gem", Language.SHEET_GAME), rewardGems));
        // The button stays enabled only while a reached step is unclaimed.
        claimButton.IsEnabled = mission.RewardsLeftCount > 0;
    }

    void ClaimButtonClickHandler()
    {
        MissionManager.Mission mission = MonoSingleton<MissionManager>.Instance.WatchAdMission;
        // The mission is checked again on click, because the count may have changed since the last
        // redraw.
        if (mission.RewardsLeftCount > 0)
        {
            mission.ClaimReward();
            PlayerSystem.Instance.AddGems(rewardGems);
            AnalyticsManager.SendResourceEvent(AnalyticsManager.ResourceFlowType.Source, "Pearl", rewardGems, "Achievement", "AdsWatched");
            MonoSingleton<UIManager>.Instance.ShowGemExplosionEffect(rewardGems, 5, claimButton.transform.position);
            UpdateProgress();
        }
    }
}
