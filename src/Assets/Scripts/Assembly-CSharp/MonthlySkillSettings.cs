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

    // The board: boardSize x boardSize runes, each a skill of this list (its id the index) chosen with the month's seed
    public int boardSize = 3;
    public Stat[] runeSkills =
    {
        new Stat(Stat.Type.AllCreatureMonthlySkillDamageIncrease, 50),
        new Stat(Stat.Type.MonthlySkillGoldDroppedIncrease, 25),
        new Stat(Stat.Type.AllCreatureCriticalChanceIncrease, 5),
        new Stat(Stat.Type.AllCreatureSpeedIncrease, 10),
        new Stat(Stat.Type.AllCreatureMonthlySkillDamageIncrease, 100),
        new Stat(Stat.Type.MonthlySkillGoldDroppedIncrease, 50),
        new Stat(Stat.Type.AllCreatureCriticalChanceIncrease, 10),
        new Stat(Stat.Type.AllCreatureSpeedIncrease, 20),
        new Stat(Stat.Type.AllCreatureMonthlySkillDamageIncrease, 150),
        new Stat(Stat.Type.MonthlySkillGoldDroppedIncrease, 75),
    };

    // What a completed line's chest gives
    public RewardItemData chestReward = new RewardItemData { type = RewardItemData.RewardType.Gem, amount = 50 };
}
