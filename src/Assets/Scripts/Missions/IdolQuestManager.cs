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

    public bool IsLastIdolQuestCompleted
    {
        get { return MonoSingleton<MissionManager>.Instance.evmevanMiniCrabIdolQuest.MainMission.IsMissionComplete; }
    }

    // The quests come in order; the next one is given when the game starts after the active one is complete.
    public void ReceiveNextIdolQuest()
    {
        ActiveMainMission active = ActiveMainMission;
        if (active != null && !active.IsMissionComplete)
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
