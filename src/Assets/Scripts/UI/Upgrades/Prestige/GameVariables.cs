/*
 * Plain serializable container of tuning numbers, grouped in the Unity inspector by its Header
 * attributes. It holds no logic, so what each value does rests entirely on the formulas that read
 * it.
 */
using System;
using UnityEngine;

[Serializable]
public class GameVariables
{
    public int goldenMonsterUnlockProgressRequirement = 20;
    /// <summary>
    /// These initializers are only defaults. Unity serialization replaces them with the values
    /// stored on the object that holds the settings, so changing a number here may not change an
    /// existing scene or prefab.
    /// </summary>
    public int prestigeLevelRequirement = 100;

    [Header("Monsters")]
    public int bossProgressInterval = 50;
    public int miniBossProgressInterval = 10;
    public float monsterBaseHealth = 10f;
    public float monsterHealthGrowth = 1.07f;
    public float miniBossHealthMultiplier = 4f;
    public float bossHealthMultiplier = 10f;
    public float goldenMonsterHealthMultiplier = 1.5f;
    public float dailyBossHealthMultiplier = 20f;
    public float coopMonsterHealthMultiplier = 30f;
    public float coopBossHealthMultiplier = 100f;
    public int coopMonsterBaseExp = 20;
    public int coopBossBaseExp = 100;
    public float coopExpDifficultyMultiplier = 0.5f;

    [Header("Crabs (player creatures); base damages are in the creature data")]
    public float crabDamageGrowth = 1.06f;
    public float crabBaseCost = 5f;
    public float crabCostGrowth = 1.07f;

    [Header("Queens (auto creatures)")]
    public float queenDpsGrowth = 1.04f;
    public float queenCostGrowth = 1.075f;
    public float queenSkillCostMultiplier = 5f;
    public float queenEvolutionCostMultiplier = 10f;

    [Header("Power-ups")]
    public float powerUpCostMultiplier = 5f;
    public float powerUpCostGrowth = 1.5f;

    [Header("Artifacts")]
    public float buyArtifactCostGrowth = 1.35f;
    public int sellArtifactBaseCost = 50;
    public int sellArtifactCostPerArtifact = 10;
    public int sellArtifactCostPerLevel = 1;

    [Header("Prestige")]
    public int prestigeRelicProgressOffset = 30;
    public float prestigeRelicProgressDivider = 10f;
    public float prestigeRelicExponent = 1.5f;

    [Header("Tournament")]
    public int trophiesPerCrystal = 10;
    public int trophiesPerSkillPoint = 2;
}
