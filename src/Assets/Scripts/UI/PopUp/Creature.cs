/*
 * Drives one pooled creature from Launch to its single hit. Launch copies the slot's final stats
 * into fields and activates the object. Update then moves it toward MonsterSystem's active monster
 * each frame and attacks once it is within ATTACK_DISTANCE. The hit or the monster's loss of Alive
 * state returns it to the named ObjectPool. The isAttacking flag marks the live period and makes
 * Update and ReceiveTongueAttack ignore a creature that has already been returned.
 */
using UnityEngine;

// A spawned creature: it runs to the active monster, hits it once and goes back to its pool.
public class Creature : MonoBehaviour
{
    public enum Family
    {
        Krill,
        Crab,
        Lobster,
    }

    private const float ATTACK_DISTANCE = 30f;

    private string poolName;
    private BigNumber damage;
    private int criticalChance;
    private int criticalDamage;
    private int dodgeChance;
    private float speed;
    private bool isAttacking;

    public PlayerCreatureSlot OriginCreatureSlot { get; set; }

    public Transform Transform
    {
        get { return transform; }
    }

    /// <summary>
    /// The object must be reusable from a pool: every field is overwritten here and isAttacking is
    /// set last, so Update only runs once the state is complete.
    /// </summary>
    public void Launch(Vector3 position, string poolName, BigNumber damage, int criticalChance, int criticalDamage, int dodgeChance, float speed)
    {
        this.poolName = poolName;
        this.damage = damage;
        this.criticalChance = criticalChance;
        this.criticalDamage = criticalDamage;
        this.dodgeChance = dodgeChance;
        this.speed = speed;
        transform.position = position;
        gameObject.SetActive(true);
        isAttacking = true;
    }

    private void Update()
    {
        if (!isAttacking)
            return;

        Monster monster = MonsterSystem.Instance.ActiveMonster;
        if (monster == null || monster.CurrentState != Monster.State.Alive)
        {
            // A dead or missing target sends the creature straight back instead of leaving it idle
            // in the scene.
            ReturnToPool();
            return;
        }

        if (monster.IsPaused)
            return;

        Vector3 target = monster.transform.position;
        // Keeps the creature's own depth so only x and y move toward the monster.
        target.z = transform.position.z;
        transform.position = Vector3.MoveTowards(transform.position, target, speed * Time.deltaTime);
        if (Vector3.Distance(transform.position, target) <= ATTACK_DISTANCE)
        {
            Attack(monster);
        }
    }

    private void Attack(Monster monster)
    {
        // Random.Range with ints excludes 100, so a criticalChance of 25 hits for 25 of the 100
        // values 0 to 99.
        bool isCriticalHit = Random.Range(0, 100) < criticalChance;
        // Example: damage 1000 with criticalDamage 250 gives Round(1000 × 2.5) = 2500.
        BigNumber hitDamage = isCriticalHit ? BigNumber.Round(damage * (criticalDamage / 100f)) : damage;
        monster.ReceiveDamage(hitDamage);

        // The damage number is shown only if the spawn manager has effects on and the UIManager is
        // ready.
        if (MonoSingleton<CreatureSpawnManager>.Instance.hasEffect && MonoSingleton<UIManager>.isInstanceReady)
            MonoSingleton<UIManager>.Instance.DisplayDamageNumber(hitDamage, transform.position, isCriticalHit);

        ReturnToPool();
    }

    // The boss's tongue lashes at a creature on its way: it dodges (its dodge chance), a bubble shield blocks, or it is swept off
    public void ReceiveTongueAttack()
    {
        // A creature already returned to its pool is ignored.
        if (!isAttacking)
            return;

        // Dodging and blocking both leave the creature attacking, so it keeps running toward the
        // monster.
        if (Random.Range(0, 100) < dodgeChance)
            MonoSingleton<UIManager>.Instance.DisplayDodgeText(transform.position);
        else if (MonoSingleton<GlobalStatSystem>.Instance.BubbleShieldOn > 0)
            MonoSingleton<UIManager>.Instance.DisplayBlockText(transform.position);
        else
            ReturnToPool();
    }

    private void ReturnToPool()
    {
        isAttacking = false;
        // If the pool named at launch no longer exists, the object is destroyed instead.
        ObjectPool pool = MonoSingleton<ObjectPoolManager>.Instance.GetPool(poolName);
        if (pool != null)
            pool.ReturnObject(gameObject);
        else
            Destroy(gameObject);
    }
}
