// The idol quest screen (IDOLQUEST): the active idol's sub-missions, one row each (the scene holds every idol's rows,
// in idol order), and the claim of the idol's reward once its main mission is complete, which starts the next idol.
public class IdolQuestPopUp : PopUp
{
    public IdolSubMissionUI[] subMissionItems;
    public SpriteButton claimButton;
    public BurrowCrabBuyEffect burrowCrabBuyEffect;

    public override bool Init()
    {
        if (base.Init())
        {
            claimButton.OnClick += ClaimButtonClickHandler;
            burrowCrabBuyEffect.gameObject.SetActive(false);
            return true;
        }
        return false;
    }

    protected override void PrepareBeforeShowPopUp()
    {
        base.PrepareBeforeShowPopUp();
        UpdateRows();
    }

    RewardItemData ActiveIdolReward
    {
        get { return MonoSingleton<MissionManager>.Instance.idolRewards[(int)MonoSingleton<IdolQuestManager>.Instance.CurrentIdolQuest - 1]; }
    }

    void UpdateRows()
    {
        IdolQuestManager idols = MonoSingleton<IdolQuestManager>.Instance;
        MissionManager.Mission[] subMissions = MonoSingleton<MissionManager>.Instance.GetIdolEventMissionQuest(idols.CurrentIdolQuest).SubMissions;
        int first = ((int)idols.CurrentIdolQuest - 1) * subMissions.Length;
        for (int i = 0; i < subMissionItems.Length; i++)
        {
            int index = i - first;
            IdolSubMissionUI row = subMissionItems[i];
            row.gameObject.SetActive(index >= 0 && index < subMissions.Length);
            if (!row.gameObject.activeSelf)
            {
                continue;
            }
            row.UpdateMissionTitleText(subMissions[index]);
            row.UpdateProgress(subMissions[index]);
            // The last row holds the idol's reward
            if (index == subMissions.Length - 1)
            {
                RewardItemData reward = ActiveIdolReward;
                // A gold reward shows the gold its claim pays at this stage
                if (reward.type == RewardItemData.RewardType.GoldByMonster)
                {
                    row.rewardText.SetText(PlayerSystem.Instance.GetRewardGold(reward.GetRewardAmount()).ToString());
                }
                else
                {
                    row.UpdateRewardText(reward.GetRewardAmount());
                }
                row.EnableRewardContents();
            }
            else
            {
                row.DisableRewardContents();
            }
        }
        claimButton.IsEnabled = idols.CanClaimReward;
    }

    void ClaimButtonClickHandler()
    {
        IdolQuestManager idols = MonoSingleton<IdolQuestManager>.Instance;
        RewardItemData reward = ActiveIdolReward;
        idols.ActiveMainMission.ClaimReward();
        RewardData given = MonoSingleton<RewardManager>.Instance.GiveReward(reward);
        // Gold is shown as coins that fly to the HUD's gold
        if (given is GoldRewardData)
        {
            MonoSingleton<CoinManager>.Instance.CreateCoinExplosion(((GoldRewardData)given).goldAmount);
        }
        else if (reward.type == RewardItemData.RewardType.BurrowerCrab)
        {
            burrowCrabBuyEffect.PlayEffect(null, null);
        }
        idols.ReceiveNextIdolQuest();
        if (idols.IsLastIdolQuestCompleted)
        {
            MonoSingleton<UIManager>.Instance.HideIdolQuestButton(true);
            HidePopUp();
            return;
        }
        UpdateRows();
    }
}
