using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class MonthlySkillManager : MonoSingleton<MonthlySkillManager>
{
    public class MonthlyMultiLevelSkill : MonthlySkillManager.MonthlySkill
    {
        public List<Stat> SkillStats;

        public List<object> GetLevelStatAmounts()
        {
            throw new NotImplementedException();
        }
    }

    public class MonthlySkill
    {
        public MonthlySkillSettings.SkillType SkillType;
    }

    public List<object> MemoryTriggersCount;

    public int MonthlyCollectedSkillPoints;

    public int SkillPoints;
}
