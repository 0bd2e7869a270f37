using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FormulaSettings : MonoSingleton<FormulaSettings>
{
    public class RewardVariables
    {
        public RewardItemData followReward;

        public RewardItemData rateReward;
    }

    public GameVariables gameVars;

    public MonsterGoldVariables monsterGoldVars;

    public FormulaSettings.RewardVariables rewardVars;
}
