using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MissionManager : MonoSingleton<MissionManager>
{
    public class Mission
    {
        public object CurrentProgress;

        public bool IsMissionComplete;

        public bool IsTargetComplete;

        public float ProgressRatio;

        public int RewardsLeftCount;

        public object Target;

        public event Action OnStepComplete;
    }

    public enum Objective
    {
        AdsWatched,
        EventFairyActivated,
        Clicks,
        FairyActivated,
    }

    public IdolQuest burrowerCrabIdolQuest;

    public IdolQuest evmevanMiniCrabIdolQuest;

    public MissionManager.Mission FairyEventEndlessMission;

    public MissionManager.Mission FairyEventMission;

    public IdolQuest goldenRayIdolQuest;

    public IdolEventMissionQuest GetIdolEventMissionQuest(object missionObjective)
    {
        throw new NotImplementedException();
    }
}
