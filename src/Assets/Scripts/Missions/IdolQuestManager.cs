using System;

public class IdolQuestManager : MonoSingleton<IdolQuestManager>
{
    public enum IdolQuests
    {
        None,
        GoldenRayIdol,
        BurrowerCrabIdol,
        MiniCrabIdol,
    }

    public IdolQuests CurrentIdolQuest { get; set; }

    public event Action OnActiveIdolQuestComplete;

    public event Action<IdolQuests> OnReceiveIdolQuest;

    public ActiveMainMission ActiveMainMission
    {
        get
        {
            IdolEventMissionQuest quest = MonoSingleton<MissionManager>.Instance.GetIdolEventMissionQuest(CurrentIdolQuest);
            return quest == null ? null : quest.MainMission;
        }
    }

    // The last quest is done once its reward is claimed
    public bool IsLastIdolQuestCompleted
    {
        get
        {
            ActiveMainMission last = MonoSingleton<MissionManager>.Instance.evmevanMiniCrabIdolQuest.MainMission;
            return last.IsMissionComplete && last.RewardsLeftCount == 0;
        }
    }

    // The active idol's reward waits for its claim once its main mission is complete
    public bool CanClaimReward
    {
        get { return ActiveMainMission != null && ActiveMainMission.RewardsLeftCount > 0; }
    }

    void Start()
    {
        // After the last idol's reward the HUD has no idol button
        if (IsLastIdolQuestCompleted && !CanClaimReward)
        {
            MonoSingleton<UIManager>.Instance.HideIdolQuestButton();
        }
    }

    // The quests come in order; the next one is given once the active one's reward is claimed.
    public void ReceiveNextIdolQuest()
    {
        ActiveMainMission active = ActiveMainMission;
        if (active != null && (!active.IsMissionComplete || CanClaimReward))
        {
            return;
        }
        for (IdolQuests quest = IdolQuests.GoldenRayIdol; quest <= IdolQuests.MiniCrabIdol; quest++)
        {
            if (!MonoSingleton<MissionManager>.Instance.GetIdolEventMissionQuest(quest).MainMission.IsMissionComplete)
            {
                CurrentIdolQuest = quest;
                if (OnReceiveIdolQuest != null)
                {
                    OnReceiveIdolQuest(quest);
                }
                return;
            }
        }
    }

    public void CompleteIdolQuest(IdolQuests quest)
    {
        if (quest == CurrentIdolQuest && OnActiveIdolQuestComplete != null)
        {
            OnActiveIdolQuestComplete();
        }
    }
}
