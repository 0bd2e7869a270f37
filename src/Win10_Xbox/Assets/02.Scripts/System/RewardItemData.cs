using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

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

    public RewardItemData.RewardType type;

    public int GetRewardAmount()
    {
        throw new NotImplementedException();
    }
}
