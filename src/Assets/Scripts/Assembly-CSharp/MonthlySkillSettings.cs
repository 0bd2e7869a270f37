using System;

// Numbers of the monthly skill (bingo/rune) board.
[Serializable]
public class MonthlySkillSettings
{
    public enum SkillType
    {
        Memory,
    }

    // The Memory skill: each level adds these stats again; its two trigger factors start at x1.
    public Stat.Type[] memoryStatTypes = { Stat.Type.AllCreatureMonthlySkillDamageIncrease, Stat.Type.MonthlySkillGoldDroppedIncrease };
    public int[] memoryStatAmounts = { 10, 5 };
    public int memoryFactorCount = 2;
}
