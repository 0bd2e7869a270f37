using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Monster : MonoBehaviour
{
    public enum MovementState
    {
        Exiting,
        Stationary,
    }

    public enum State
    {
        Alive,
        Dead,
        Inactive,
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

    public AnimationController animationController;

    public BigNumber CurrentHealth;

    public Monster.MovementState CurrentMovementState;

    public Monster.State CurrentState;

    public int goldAmount;

    public bool IsPaused;

    public int level;

    public BigNumber maxHealth;

    public object tongueTexture;

    public Monster.Type type;

    public event Action<Monster, BigNumber> OnDamaged;

    public event Action<Monster> OnDeactivated;

    public event Action<Monster> OnDied;

    public event Action<Monster> OnHealthChanged;

    public void Activate()
    {
        throw new NotImplementedException();
    }

    public void Deactivate()
    {
        throw new NotImplementedException();
    }

    public float GetHealthRatio()
    {
        throw new NotImplementedException();
    }

    public void PreEnable(bool arg0 = default)
    {
        throw new NotImplementedException();
    }

    public void ReceiveDamage(BigNumber damage)
    {
        throw new NotImplementedException();
    }

    public void SetCurrentHealth(BigNumber health)
    {
        throw new NotImplementedException();
    }

    public void SetInvulnerable()
    {
        throw new NotImplementedException();
    }
}
