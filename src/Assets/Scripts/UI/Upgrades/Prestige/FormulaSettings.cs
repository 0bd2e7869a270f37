/*
 * Gathers the game's formula numbers in one singleton: the general game variables, the monster
 * gold variables and two reward items. The rewards, followReward and rateReward, default to 10 and
 * 20 gems.
 */
using System;

public class FormulaSettings : MonoSingleton<FormulaSettings>
{
    [Serializable]
    public class RewardVariables
    {
        public RewardItemData followReward = new RewardItemData() { type = RewardItemData.RewardType.Gem, amount = 10 };

        public RewardItemData rateReward = new RewardItemData() { type = RewardItemData.RewardType.Gem, amount = 20 };
    }

    public GameVariables gameVars = new GameVariables();

    public MonsterGoldVariables monsterGoldVars = new MonsterGoldVariables();

    public FormulaSettings.RewardVariables rewardVars = new FormulaSettings.RewardVariables();
}
