using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PowerUpManager : MonoSingleton<PowerUpManager>
{
    public PowerUp autoTapSpecialPowerUp;

    public PowerUp instantKillSpecialPowerUp;

    public PowerUp massiveGoldSpecialPowerUp;

    public PowerUp monsterGoldBoostSpecialPowerUp;

    public PowerUp[] powerUps;

    public PowerUp refreshSkillSpecialPowerUp;

    public object CalculateResetCooldownCost()
    {
        throw new NotImplementedException();
    }

    public void StackableActivateAllPowerUps()
    {
        throw new NotImplementedException();
    }
}
