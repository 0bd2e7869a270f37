/*
 * Serializable tuning numbers: gold multipliers by monster kind, a gold-per-health rate and
 * offline bounds in seconds.
 */
using System;

[Serializable]
public class MonsterGoldVariables
{
    public float monsterGoldBoostMultiplier = 1f;
    public float offlineGoldBonusMultiplier = 1f;

    public float goldPerMonsterHealth = 0.25f;
    public float goldenMonsterGoldMultiplier = 10f;
    public float miniBossGoldMultiplier = 3f;
    public float bossGoldMultiplier = 6f;
    public float goldenBossGoldMultiplier = 30f;
    public float dailyBossGoldMultiplier = 10f;

    public float offlineMinimumSeconds = 60f;
    /// <summary>
    /// 12 × 3600 = 43 200 s, which is twelve hours.
    /// </summary>
    public float offlineMaximumSeconds = 12f * 3600f;
}
