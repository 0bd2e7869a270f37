/*
 * Shows the uncollected reward as gold by passing its Amount, a percent, to
 * PlayerSystem.GetRewardGold. Collect closes the popup, takes the reward from DailyDungeonManager
 * and plays the coin effect for its gold.
 */
using Evmevan;

// The beaten daily boss's gold, paid when collected: the coins fly to the HUD's gold.
public class DailyDungeonRewardPopUp : PopUp
{
    public tk2dTextMesh rewardText;
    public SpriteButton collectButton;

    public override bool Init()
    {
        if (base.Init())
        {
            collectButton.OnClick += CollectButtonClickHandler;
            return true;
        }
        return false;
    }

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();
        int percent = MonoSingleton<DailyDungeonManager>.Instance.Uncollected.Amount;
        rewardText.SetText(string.Format(Language.Get("ui_dailydungeon_reward"), PlayerSystem.Instance.GetRewardGold(percent)));
        collectButton.IsEnabled = true;
    }

    void CollectButtonClickHandler()
    {
        // The button is turned off first so that repeated taps do not collect again; each prepare
        // turns it back on.
        collectButton.IsEnabled = false;
        HidePopUp();
        GoldRewardData reward = (GoldRewardData)MonoSingleton<DailyDungeonManager>.Instance.CollectReward();
        MonoSingleton<CoinManager>.Instance.CreateCoinExplosion(reward.goldAmount);
    }
}
