/*
 * Shows the event butterfly panel beside the mission that the butterfly event button returns, and
 * lets the player claim that mission's rewards one at a time. The pop-up's init, prepare, show and
 * hide calls are passed on to the panel. UpdateMission refreshes the fragment count and the claim
 * button before the pop-up shows and again after each claim.
 */
using System.Collections.Generic;
using Evmevan;

// The butterfly event: its panel levels up the event butterfly with pearls; beside it the fragments caught against the
// event mission's next step, and the claim of each step reached.
public class MilestoneEventPopUp : PopUp
{
    public EventButterflyPanel butterflyPanel;
    public tk2dTextMesh fragmentsText;
    public SpriteButton claimButton;
    public tk2dTextMesh claimText;

    public override bool Init()
    {
        if (base.Init())
        {
            butterflyPanel.Init();
            claimButton.OnClick += ClaimButtonClickHandler;
            claimText.SetText(Language.Get("ui_text_claim", Language.SHEET_GAME));
            butterflyPanel.title.SetText(Language.Get("ui_event_" + MonoSingleton<FairyManager>.Instance.eventCode.ToLowerInvariant()));
            return true;
        }
        return false;
    }

    public override void ShowPopUp(bool isSilent = false)
    {
        base.ShowPopUp(isSilent);
        butterflyPanel.OnShowPopUp();
    }

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();
        butterflyPanel.OnPrepareBeforeShow();
        UpdateMission();
    }

    void UpdateMission()
    {
        MissionManager.Mission mission = MonoSingleton<UIManager>.Instance.butterflyEventButton.GetMission();
        fragmentsText.SetText(string.Format("{0} / {1}", mission.CurrentProgress, mission.Target));
        // Claiming is enabled only while the mission still has rewards left.
        claimButton.IsEnabled = mission.RewardsLeftCount > 0;
    }

    void ClaimButtonClickHandler()
    {
        MissionManager missions = MonoSingleton<MissionManager>.Instance;
        ButterflyEventButton button = MonoSingleton<UIManager>.Instance.butterflyEventButton;
        MissionManager.Mission mission = button.GetMission();
        // The fairy event mission pays its listed rewards in order, indexed by how many are
        // already claimed (two claimed gives index 2, the third). Any other mission pays the
        // single endless reward.
        RewardItemData reward = mission == missions.FairyEventMission ? missions.fairyEventRewards[mission.ClaimedRewardsCount] : missions.fairyEventEndlessReward;
        mission.ClaimReward();
        RewardData given = MonoSingleton<RewardManager>.Instance.GiveReward(reward);
        if (given is CrystalRewardData)
        {
            // Crystal rewards also play the explosion effect, starting from the claim button.
            MonoSingleton<UIManager>.Instance.ShowCrystalExplosionEffect(new List<CrystalData>(((CrystalRewardData)given).crystalDataList), claimButton.transform.position);
        }
        // The game is saved right after the reward is given. The button's alert and this pop-up
        // are then refreshed to the new counts.
        MonoSingleton<GameManager>.Instance.SaveGame();
        button.UpdateAlertText();
        UpdateMission();
    }

    public override void HidePopUp(bool isSilent = false)
    {
        base.HidePopUp(isSilent);
        butterflyPanel.OnHidePopUp();
    }
}
