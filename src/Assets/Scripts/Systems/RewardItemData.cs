/*
 * A reward as a kind and an amount. GetRewardAmount returns the stored amount unchanged, whatever
 * the type.
 */
using System;

[Serializable]
public class RewardItemData
{
    public enum RewardType
    {
        GoldByMonster,
        Gem,
        Relic,
        Crystal,
        SkillPoint,
        Chest,
        EventChest,
        EventInstantChest,
        AmethystCrystalSet,
        EmeraldCrystalSet,
        GarnetCrystalSet,
        BurrowerCrab,
        SeasonSkin,
        FortuneGem,
    }

    public RewardType type;
    public int amount;

    public int GetRewardAmount()
    {
        return amount;
    }
}
