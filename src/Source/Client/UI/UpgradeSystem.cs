using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class UpgradeSystem
{
    public enum CreatureUpgradeType
    {
        PlayerCreature,
    }

    public static void UpgradeCreature(AutoCreatureSlot ownerSlot, int upgradeLevel)
    {
        throw new NotImplementedException();
    }

    public static void UpgradePowerUp(PowerUp ownerPowerUp, int upgradeLevels)
    {
        throw new NotImplementedException();
    }
}
