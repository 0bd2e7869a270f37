using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class FormulaCalculations
{
    public static BigNumber CalculateAutoCreatureEvolutionCost(AutoCreatureSlot slot, int evolveLevel)
    {
        throw new NotImplementedException();
    }

    public static BigNumber CalculateAutoCreatureSkillCost(AutoCreatureSlot slot, object nextCreatureSkillLevelRequirement)
    {
        throw new NotImplementedException();
    }

    public static int CalculateBuyArtifactCost(int artifactsCount)
    {
        throw new NotImplementedException();
    }

    public static BigNumber CalculateCreatureDamage(CreatureSlot slot, int arg1, bool arg2)
    {
        throw new NotImplementedException();
    }

    public static BigNumber CalculateCreatureUpgradeCost(CreatureSlot slot, int arg1)
    {
        throw new NotImplementedException();
    }

    public static int CalculateMonsterExp(int selectedDifficulty, Monster.Type type)
    {
        throw new NotImplementedException();
    }

    public static int CalculateMonsterGold(int level, Monster.Type monsterType)
    {
        throw new NotImplementedException();
    }

    public static BigNumber CalculateMonsterHealth(int level, Monster.Type monsterType)
    {
        throw new NotImplementedException();
    }

    public static BigNumber CalculatePowerUpUpgradeCost(PowerUp powerUp, int arg1)
    {
        throw new NotImplementedException();
    }

    public static int CalculateSellArtifactCost(int artifactsCount, int arg1)
    {
        throw new NotImplementedException();
    }

    public static int CalculateTrophiesConversion(int totalCrystalCount, int arg1)
    {
        throw new NotImplementedException();
    }

    public static BigNumber CalculateUpgradeArtifactCost(Artifact currentDisplayedArtifact)
    {
        throw new NotImplementedException();
    }

    public static BigNumber CalculateUpgradeArtifactCost(int arg0, float costFactorX, float costFactorY)
    {
        throw new NotImplementedException();
    }

    public static int GetLevelFromProgress(int areaId)
    {
        throw new NotImplementedException();
    }

    public static Monster.Type GetMonsterTypeByProgress(int areaId)
    {
        throw new NotImplementedException();
    }

    public static float GetSkillDurationMultiplier()
    {
        throw new NotImplementedException();
    }
}
