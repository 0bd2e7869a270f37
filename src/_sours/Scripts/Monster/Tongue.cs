using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Tongue
{
    public bool IsAttacking;

    public void ChangeTongueTexture(object tongueTexture)
    {
        throw new NotImplementedException();
    }

    public AnimationState GetCurrentAttackAnimation()
    {
        throw new NotImplementedException();
    }

    public void RandomizeTongueAttackAnimation()
    {
        throw new NotImplementedException();
    }

    public void SetTongueAttackAnimation(AnimationState tongueAttackAnimation)
    {
        throw new NotImplementedException();
    }

    public void StartTongueAttack()
    {
        throw new NotImplementedException();
    }

    public void StopTongueAttack()
    {
        throw new NotImplementedException();
    }
}
