/*
 * Tracks one monster's health and life cycle. PreEnable readies a pooled instance, enabling it
 * plays a timed entry that reports it settled to MonsterSystem, and ReceiveDamage lowers health
 * and raises events. At zero health it dies: it pays gold, raises OnDied and shrinks away before
 * the object is hidden. Life state and movement state are kept apart, and the entry and death
 * callbacks recheck them because either may change while they wait.
 */
using System;
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class Monster : MonoBehaviour
{
    public enum MovementState
    {
        Entering,
        Stationary,
        Exiting,
    }

    public enum State
    {
        Inactive,
        Alive,
        Dead,
    }

    public enum Type
    {
        Normal,
        Golden,
        Boss,
        MiniBoss,
        GoldenBoss,
        DailyBoss,
        Tutorial,
        CoopNormal,
        CoopBoss,
        CORAL_REPTILE,
        GUARDIAN,
    }

    private const float ENTER_DURATION = 0.3f;
    private const float DEATH_DURATION = 0.5f;

    public AnimationController animationController;
    public string tongueTexture = "";

    /// <summary>
    /// Type and level feed the gold formula in DropGold.
    /// </summary>
    [HideInInspector] public Type type;
    [HideInInspector] public int level;
    [HideInInspector] public int goldAmount;
    /// <summary>
    /// GetHealthRatio returns 0 when this is zero or less instead of dividing by it.
    /// </summary>
    [HideInInspector] public BigNumber maxHealth;

    private bool isInvulnerable;

    public BigNumber CurrentHealth { get; private set; }
    public State CurrentState { get; private set; }
    public MovementState CurrentMovementState { get; set; }
    public bool IsPaused { get; set; }

    public event Action<Monster, BigNumber> OnDamaged;
    public event Action<Monster> OnDeactivated;
    public event Action<Monster> OnDied;
    public event Action<Monster> OnHealthChanged;

    private void OnEnable()
    {
        // Undoes the death tween's zero scale so a reused monster appears at full size.
        transform.localScale = Vector3.one;
        if (CurrentState == State.Alive)
        {
            StartCoroutine(EnterCoroutine());
        }
    }

    private IEnumerator EnterCoroutine()
    {
        CurrentMovementState = MovementState.Entering;
        yield return new WaitForSeconds(ENTER_DURATION);

        // Skips settling if the monster died or its movement changed during the 0.3-second wait.
        if (CurrentState == State.Alive && CurrentMovementState == MovementState.Entering)
        {
            CurrentMovementState = MovementState.Stationary;
            MonsterSystem.Instance.TriggerMonsterSettled(this);
        }
    }

    // Readies a pooled monster before it is shown: full health, alive; invulnerable while charging
    public void PreEnable(bool invulnerable = true)
    {
        CurrentHealth = maxHealth;
        CurrentState = State.Alive;
        CurrentMovementState = MovementState.Entering;
        IsPaused = MonsterSystem.Instance.IsMonsterPaused;
        isInvulnerable = invulnerable;
    }

    public void Activate()
    {
        CurrentState = State.Alive;
        CurrentMovementState = MovementState.Entering;
        // Unlike PreEnable, this keeps the current health and always clears pause and
        // invulnerability.
        IsPaused = false;
        isInvulnerable = false;
    }

    public void Deactivate()
    {
        // Returning early means OnDeactivated fires once per deactivation, not on repeated calls.
        if (CurrentState == State.Inactive)
            return;

        CurrentState = State.Inactive;
        if (OnDeactivated != null)
            OnDeactivated(this);
    }

    public void SetInvulnerable()
    {
        isInvulnerable = true;
    }

    /// <summary>
    /// Sets health directly, without the damage checks, the clamp at zero or death.
    /// </summary>
    public void SetCurrentHealth(BigNumber health)
    {
        CurrentHealth = health;
        if (OnHealthChanged != null)
            OnHealthChanged(this);
    }

    public float GetHealthRatio()
    {
        if (maxHealth <= BigNumber.ZERO)
            return 0f;

        // For example, 250 of 1000 gives 0.25, and health above max still reports 1.
        return Mathf.Clamp01((CurrentHealth / maxHealth).ToFloat());
    }

    public void ReceiveDamage(BigNumber damage)
    {
        if (CurrentState != State.Alive || isInvulnerable || IsPaused || damage <= BigNumber.ZERO)
            return;

        // Clamps at zero: 100 health taking 150 damage ends at 0, while OnDamaged still receives
        // the full 150.
        CurrentHealth = CurrentHealth > damage ? CurrentHealth - damage : BigNumber.ZERO;

        if (OnDamaged != null)
            OnDamaged(this, damage);
        if (OnHealthChanged != null)
            OnHealthChanged(this);

        // Dying after the events lets listeners see health 0 before OnDied.
        if (CurrentHealth <= BigNumber.ZERO)
            Die();
    }

    // goldAmount 0 means this monster drops no gold (fights outside the player's progress)
    private void DropGold()
    {
        if (goldAmount <= 0)
            return;

        // goldAmount only decides whether gold drops; the amount comes from the level and type
        // formula.
        BigNumber gold = FormulaCalculations.CalculateMonsterGoldAmount(level, type);
        PlayerSystem.Instance.AddGold(gold);
        CoinManager.Instance.CreateCoinExplosion(gold, transform.position);
        UIManager.Instance.DisplayGoldText(transform.position, gold);
    }

    private void Die()
    {
        // Marking it dead first makes any further ReceiveDamage return at once.
        CurrentState = State.Dead;
        DropGold();

        if (OnDied != null)
            OnDied(this);

        transform.DOScale(0f, DEATH_DURATION).SetEase(Ease.InBack).OnComplete(() =>
        {
            // A monster revived during the shrink stays shown.
            if (CurrentState == State.Dead)
                gameObject.SetActive(false);
        });
    }
}
