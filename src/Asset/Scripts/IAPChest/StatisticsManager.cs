using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class StatisticsManager : MonoSingleton<StatisticsManager>
{
    public enum AllTimeStatisticsType
    {
        AccumulatedSkillPointsCollected,
        HighestCoopLevelDefeated,
        HighestCoopLevelUnlocked,
        AccumulatedQueenSkillsLearned,
        AccumulatedChestsRewarded,
        AccumulatedEventChestsRewarded,
    }

    public object GetStatistic(StatisticsManager.AllTimeStatisticsType highestCoopLevelDefeated)
    {
        throw new NotImplementedException();
    }

    public void UpdateStatistic(StatisticsManager.AllTimeStatisticsType accumulatedSkillPointsCollected, int skillPointBonus)
    {
        throw new NotImplementedException();
    }
}
