/*
 * Shows one button per choice of a SelectableRewardItemData and labels each with a localized
 * amount text. Setup must be called before the popup shows. A tap gives that choice through
 * RewardManager, hides the popup and reports rewardIndex to the callback once.
 */
using System;
using Evmevan;

// Shows the choices of a selectable reward; the one the player taps is given.
public class DynamicRewardPopUp : PopUp
{
    public SpriteButton[] choiceButtons;
    public tk2dTextMesh[] choiceTexts;

    SelectableRewardItemData rewardItemData;
    Action<int> completedCallback;
    int rewardIndex;

    public override bool Init()
    {
        if (base.Init())
        {
            for (int i = 0; i < choiceButtons.Length; i++)
            {
                // A per-iteration copy, so each lambda keeps its own index.
                int choice = i;
                choiceButtons[i].OnClick += () => ChoiceButtonClickHandler(choice);
            }
            return true;
        }
        return false;
    }

    public void Setup(SelectableRewardItemData rewardItemData, Action<int> completedCallback, int rewardIndex)
    {
        this.rewardItemData = rewardItemData;
        this.completedCallback = completedCallback;
        this.rewardIndex = rewardIndex;
    }

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();
        for (int i = 0; i < choiceButtons.Length; i++)
        {
            // Buttons beyond the number of choices are hidden. A button without a matching text
            // slot still shows but stays unlabeled.
            bool used = i < rewardItemData.choices.Length;
            choiceButtons[i].gameObject.SetActive(used);
            if (used && i < choiceTexts.Length)
            {
                RewardItemData choice = rewardItemData.choices[i];
                // The key is ui_reward_ followed by the lowercased reward type name, and the
                // localized format takes the reward amount.
                choiceTexts[i].SetText(string.Format(Language.Get("ui_reward_" + choice.type.ToString().ToLowerInvariant(), Language.SHEET_GAME), choice.GetRewardAmount()));
            }
        }
    }

    void ChoiceButtonClickHandler(int choice)
    {
        MonoSingleton<RewardManager>.Instance.GiveReward(rewardItemData.choices[choice]);
        HidePopUp();
        Action<int> callback = completedCallback;
        // Cleared before the call, so the callback runs at most once per Setup.
        completedCallback = null;
        if (callback != null)
        {
            callback(rewardIndex);
        }
    }
}
