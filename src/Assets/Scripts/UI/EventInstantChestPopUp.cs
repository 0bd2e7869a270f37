/*
 * After Setup with a chest count, shows the localized amount. Collect gives that many event chests
 * through RewardManager, hides the popup and passes rewardIndex to the callback once.
 */
using System;
using Evmevan;

// Event chests won at once: the player collects them into the chest stock.
public class EventInstantChestPopUp : PopUp
{
    public tk2dTextMesh amountText;
    public SpriteButton collectButton;

    int chestCount;
    Action<int> completedCallback;
    int rewardIndex;

    public override bool Init()
    {
        if (base.Init())
        {
            collectButton.OnClick += CollectButtonClickHandler;
            return true;
        }
        return false;
    }

    public void Setup(int chestCount, Action<int> completedCallback, int rewardIndex)
    {
        this.chestCount = chestCount;
        this.completedCallback = completedCallback;
        this.rewardIndex = rewardIndex;
    }

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();
        amountText.SetText(string.Format(Language.Get("ui_reward_eventchest", Language.SHEET_GAME), chestCount));
        // Re-enabled on every show because a collect leaves the button disabled.
        collectButton.IsEnabled = true;
    }

    void CollectButtonClickHandler()
    {
        // Disabled first so a second tap cannot give the chests again before the popup hides.
        collectButton.IsEnabled = false;
        MonoSingleton<RewardManager>.Instance.GiveReward(new RewardItemData { type = RewardItemData.RewardType.EventChest, amount = chestCount });
        HidePopUp();
        Action<int> callback = completedCallback;
        // Cleared before the call, so the callback fires at most once per Setup.
        completedCallback = null;
        if (callback != null)
        {
            callback(rewardIndex);
        }
    }
}
