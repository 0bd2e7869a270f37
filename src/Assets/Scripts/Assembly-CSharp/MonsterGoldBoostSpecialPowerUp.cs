using UnityEngine;

// The monster gold boost: more gold from monsters for a while. Level 1 comes from a video ad;
// level 2 (Claw of Midas, bought with pearls) lasts longer and is "super active", which also boosts offline gold.
public class MonsterGoldBoostSpecialPowerUp : PowerUp
{
    /// <summary>
    /// Duration used instead of the base duration once the level is 2 or more.
    /// </summary>
    public float superDuration = 86400f;

    private Stat goldBoostStat;

    protected override bool Init()
    {
        if (base.Init())
        {
            goldBoostStat = new Stat(Stat.Type.MonsterGoldBoost, 0);
            return true;
        }
        return false;
    }

    protected override void ActivateInternal()
    {
        // Activation never runs below level 1.
        if (level < 1)
            level = 1;

        // The state is set before the base activation runs.
        currentState = level >= 2 ? State.ActiveSpecial : State.Active;
        base.ActivateInternal();

        // The multiplier is stored as a whole percent, so 1.5 gives 150.
        goldBoostStat.amount = Mathf.RoundToInt(FormulaSettings.Instance.monsterGoldVars.monsterGoldBoostMultiplier * 100f);
        GlobalStatSystem.Instance.AddStat(goldBoostStat);
    }

    public override float CalculateActualDuration()
    {
        return level >= 2 ? superDuration : base.CalculateActualDuration();
    }

    public override void Deactivate()
    {
        base.Deactivate();
        GlobalStatSystem.Instance.RemoveStat(goldBoostStat);
        // Back to level 1, so the next activation is level 1 unless the level is raised again.
        level = 1;
    }
}
