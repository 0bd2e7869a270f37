/*
 * Plays one of the tongue's attack clips through a legacy Animation component and informs every
 * active Creature of the attack. A coroutine then clears IsAttacking and stops the animation after
 * attackDuration seconds. The component registers itself with MonsterSystem on Start.
 */
using System.Collections;
using UnityEngine;

// The boss's tongue: at each attack countdown it lashes out with one of its attack animations at the creatures on their way
public class Tongue : MonoBehaviour
{
    public Animation tongueAnimation;
    public tk2dSprite tongueSprite;
    /// <summary>
    /// Each name must match a clip on tongueAnimation, because it is looked up through the
    /// Animation indexer.
    /// </summary>
    public string[] attackAnimationNames = { "tongue_attack_1", "tongue_attack_2", "tongue_attack_3" };
    public float attackDuration = 1f;

    private AnimationState currentAttackAnimation;

    public bool IsAttacking { get; private set; }

    private void Start()
    {
        MonsterSystem.Instance.RegisterTongue(this);
    }

    public void ChangeTongueTexture(string tongueTexture)
    {
        if (!string.IsNullOrEmpty(tongueTexture))
            tongueSprite.SetSprite(tongueTexture);
    }

    public AnimationState GetCurrentAttackAnimation()
    {
        return currentAttackAnimation;
    }

    public void RandomizeTongueAttackAnimation()
    {
        // Because Range's upper bound is exclusive, every name in the array can be picked, each
        // with equal chance.
        SetTongueAttackAnimation(tongueAnimation[attackAnimationNames[Random.Range(0, attackAnimationNames.Length)]]);
    }

    public void SetTongueAttackAnimation(AnimationState tongueAttackAnimation)
    {
        currentAttackAnimation = tongueAttackAnimation;
    }

    public void StartTongueAttack()
    {
        // The state is randomized only when none is set yet. Later attacks reuse the same state
        // until it is changed.
        if (currentAttackAnimation == null)
            RandomizeTongueAttackAnimation();

        IsAttacking = true;
        tongueAnimation.Play(currentAttackAnimation.name);
        // FindObjectsOfType scans the whole scene on each attack and returns only active
        // creatures.
        foreach (Creature creature in FindObjectsOfType<Creature>())
            creature.ReceiveTongueAttack();
        // Stopping the previous timer keeps an earlier attack's coroutine from ending this new
        // attack early.
        StopAllCoroutines();
        StartCoroutine(AttackCoroutine());
    }

    private IEnumerator AttackCoroutine()
    {
        yield return new WaitForSeconds(attackDuration);
        StopTongueAttack();
    }

    public void StopTongueAttack()
    {
        IsAttacking = false;
        // Stop with no arguments stops every animation on the component, not just the attack clip.
        tongueAnimation.Stop();
    }
}
