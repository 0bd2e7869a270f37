/*
 * While the power-up is active, each tap that passes the tap cooldown adds a fixed gold amount to
 * a running total and grows the gold creature; Deactivate pays the total out to the player and,
 * with the DamageByGold talent, also damages the active monster by a share of it. Init subscribes
 * the tap and monster-death handlers once, and the handlers filter by IsActive or by the talent
 * copied at activation. ActivateInternal fixes the talent copy and the gold per tap, then clears
 * the tap timer and the total. Duration and cooldown scale with global skill stats.
 */
using DG.Tweening;
using UnityEngine;

public class GoldPowerUp : PowerUp
{
    public enum Talent
    {
        None,
        IncreasedGold,
        GoldWhenMonsterDie,
        DamageByGold
    }

    public float goldMultiplierBase;
    public float goldMultiplierIncreasePerLevel;
    public float tapCooldown;

    public Talent selectedTalent = Talent.None;
    public float talentIncreasedGoldMultiplier;
    public float talentGoldOnMonsterDieMultiplier;
    public float talentDamageByGoldMultiplier;
    public Transform goldenLeechTransform;
    public GoldCreature goldCreature;
    public float activateSpecialMinimumMultiplier;

    protected Talent currentInstanceTalent;
    /// <summary>
    /// Gold added per counted tap, set once per activation from GetCurrentGoldPerTap.
    /// </summary>
    protected BigNumber currentGoldPerTap = default(BigNumber);
    protected float previousTapTime = 0;
    /// <summary>
    /// Gold gathered during the current activation; paid out in Deactivate and reset to zero on the
    /// next activation.
    /// </summary>
    protected BigNumber totalGold = default(BigNumber);
    private Stat activatedCount;

    protected override bool Init() {
        if (base.Init()) {
            // These subscriptions are made once in Init and stay in place; each handler decides on
            // its own whether to act.
            InputManager.Instance.OnTap += PlayerTapHandler;
            MonsterSystem.Instance.OnMonsterDied += MonsterDiedHandler;
            activatedCount = new Stat(Stat.Type.ActivatedSkillCount, 1);
            return true;
        }
        return false;
    }

    private void PlayerTapHandler(Vector3 position) {
        if (IsActive) {
            // Throttles gold, not the tap effect; for example, with a cooldown of 0.5 and the last
            // counted tap at 10.0, a tap at 10.4 adds no gold but a tap at 10.6 does.
            if (previousTapTime + tapCooldown < Time.time) {
                totalGold += currentGoldPerTap;
                goldCreature.IncreaseSize();

                if (GlobalStatSystem.Instance.SkillGoldEnhance > 0) {
                    // Pays a percent of the whole total so far, not of this tap, rounded and at
                    // least 1, straight to the player without lowering totalGold; for example, a
                    // total of 400 and a stat of 5 pay 20.
                    var coinsAmountFromTap = BigNumber.Max(BigNumber.Round(totalGold * (GlobalStatSystem.Instance.SkillGoldEnhance / 100f)), 1);
                    var coinCreateTransformPosition = goldCreature.GetShootGoldPosition();
                    // The coin lands 200 to 350 units below its start, turned up to 30 degrees
                    // either way about the z axis.
                    var coinEndPosition = coinCreateTransformPosition + (Quaternion.AngleAxis(Random.Range(-30f, 30f), Vector3.forward) * (Vector3.down * Random.Range(200f, 350f)));
                    PlayerSystem.Instance.AddGold(coinsAmountFromTap);
                    CoinManager.Instance.CreateCoinDrop(coinsAmountFromTap, coinCreateTransformPosition, coinEndPosition);
                }

                // Updated only when gold is counted, so throttled taps do not extend the wait.
                previousTapTime = Time.time;
            }

            EffectsManager.Instance.PlayEffect(EffectsManager.Effects.GoldenLeech_Tap, position: goldenLeechTransform.position, parent: goldenLeechTransform);
        }
    }

    private void MonsterDiedHandler(Monster monster) {
        if (currentInstanceTalent == Talent.GoldWhenMonsterDie) {
            totalGold += PlayerSystem.Instance.GetCurrentLevelMonsterGold() * talentGoldOnMonsterDieMultiplier;
        }
    }

    protected override void ActivateInternal() {
        base.ActivateInternal();

        currentInstanceTalent = selectedTalent;
        // This must follow the talent copy, because GetCurrentGoldPerTap reads
        // currentInstanceTalent for the IncreasedGold bonus.
        currentGoldPerTap = GetCurrentGoldPerTap(currentState);
        // With the timer at zero, the first tap counts as soon as Time.time exceeds tapCooldown.
        previousTapTime = 0;
        totalGold = 0;

        goldCreature.Activate();

        GlobalStatSystem.Instance.AddStat(activatedCount);
    }

    public override void Deactivate()
    {
        base.Deactivate();
        
        // Below one gold, nothing is paid and no damage is dealt; otherwise damage is applied
        // before the gold is added.
        if (totalGold >= BigNumber.ONE) {
            if (currentInstanceTalent == Talent.DamageByGold) {
                var extraDamage = totalGold * talentDamageByGoldMultiplier;
                MonsterSystem.Instance.ActiveMonster.ReceiveDamage(extraDamage);
            }

            PlayerSystem.Instance.AddGold(totalGold);
            CoinManager.Instance.CreateCoinExplosion(totalGold);
        }

        goldCreature.Deactivate();
        GlobalStatSystem.Instance.RemoveStat(activatedCount);

        EffectsManager.Instance.PlayEffect(EffectsManager.Effects.GoldenLeech_Explode, position: goldenLeechTransform.position);
        AudioManager.Instance.PlaySoundEffect(Audio.GOLDEN_LEECH_EXPLODE);
    }

    public override float CalculateActualDuration() {
        float growthMultiplier = FormulaCalculations.GetSkillDurationMultiplier();
        return base.CalculateActualDuration() * (1f + growthMultiplier);
    }

    public override float CalculateActualCooldown() {
        return base.CalculateActualCooldown() * (1f - (GlobalStatSystem.Instance.SkillGoldCooldownReduce / 100f));
    }

    public float GetTapGoldMultiplier() {
        // For example, base 1.5, 0.25 per level and level 3 give 1.5 + 2 × 0.25 = 2.0.
        int extraGoldDelta = Mathf.Max(0, level - 1);
        return goldMultiplierBase + (extraGoldDelta * goldMultiplierIncreasePerLevel);
    }

    public BigNumber GetCurrentGoldPerTap(State state) {
        float multiplier = GetTapGoldMultiplier();

        // In the ActiveSpecial state a low multiplier is raised to the minimum; a higher one is
        // kept.
        if (state == State.ActiveSpecial && multiplier < activateSpecialMinimumMultiplier) {
            multiplier = activateSpecialMinimumMultiplier;
        }

        // For example, 100 monster gold and a multiplier of 2 give 200, IncreasedGold at 0.5 makes
        // 300, a stat of 10 makes 330, and the floor keeps the result at least 1.
        var goldAmount = PlayerSystem.Instance.GetCurrentLevelMonsterGold() * (double)multiplier;
        if (currentInstanceTalent == Talent.IncreasedGold) {
            goldAmount *= 1f + talentIncreasedGoldMultiplier;
        }

        goldAmount *= 1.0f + (GlobalStatSystem.Instance.SkillGoldAmountIncrease / 100f);
        goldAmount = BigNumber.Max(goldAmount, BigNumber.ONE);

        return goldAmount;
    }

    public override string GetDescriptionDynamicValueString() {
        // Shown as a percentage, so a multiplier of 2.0 displays as 200.
        return Mathf.RoundToInt(GetTapGoldMultiplier() * 100).ToString();
    }

    public override string GetNextLevelDifferenceValueString() {
        return Mathf.RoundToInt(goldMultiplierIncreasePerLevel * 100).ToString();
    }
    
    protected override void SetTalent(int talent)
    {
        selectedTalent = (Talent)talent;
        base.SetTalent(talent);
    }

    protected override int GetTalent()
    {
        return (int)selectedTalent;
    }

    public override string GetTalentAnalyticsName()
    {
        switch (selectedTalent)
        {
            case Talent.IncreasedGold:
                return "GoldenLeech:EnhancedMetabolism";
            case Talent.GoldWhenMonsterDie:
                return "GoldenLeech:Absorption";
            case Talent.DamageByGold:
                return "GoldenLeech:PowerOfGold";
            default:
                return base.GetTalentAnalyticsName();
        }
    }

    public override void PrestigeReset()
    {
        // Only the creature is hidden here; the gathered total is not paid out in this method.
        if (IsActive)
        {
            goldCreature.Deactivate();
        }

        base.PrestigeReset();
    }
}
