using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class IdolQuestManager : MonoSingleton<IdolQuestManager>
{
    public enum IdolQuests
    {
        None,
        GoldenRayIdol,
        BurrowerCrabIdol,
        MiniCrabIdol,
    }

    public ActiveMainMission ActiveMainMission;

    public IdolQuestManager.IdolQuests CurrentIdolQuest;

    public bool IsLastIdolQuestCompleted;

    public event Action OnActiveIdolQuestComplete;

    public event Action<IdolQuestManager.IdolQuests> OnReceiveIdolQuest;
}
