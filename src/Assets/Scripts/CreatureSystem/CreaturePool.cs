/*
 * Wraps one named pool in ObjectPoolManager. The constructor creates the pool from the creature
 * prefab only when no pool of that name exists, so wrappers sharing a name share one pool. Destroy
 * removes that pool for all of them.
 */
using System;
using UnityEngine;

// A creature's object pool in ObjectPoolManager.
public class CreaturePool
{
    private const int POOL_INITIAL_SIZE = 5;

    private readonly string poolName;

    public CreaturePool(string poolName, CreatureData creatureData, Action<GameObject> onCreate = null)
    {
        this.poolName = poolName;
        ObjectPoolManager poolManager = MonoSingleton<ObjectPoolManager>.Instance;
        if (!poolManager.HasPool(poolName))
        {
            // The pool starts with five objects under the game's creature container and uses
            // AutoGrow; onCreate is passed on to the pool.
            poolManager.CreatePool(poolName, creatureData.creature.gameObject, MonoSingleton<GameManager>.Instance.creaturesContainer, POOL_INITIAL_SIZE, ObjectPool.GrowMode.AutoGrow, true, onCreate);
        }
    }

    public string PoolName
    {
        get { return poolName; }
    }

    public GameObject RequestObject()
    {
        return MonoSingleton<ObjectPoolManager>.Instance.RequestObject(poolName);
    }

    public void Destroy()
    {
        // The check makes a second Destroy, or a Destroy after another wrapper removed the pool,
        // do nothing.
        if (MonoSingleton<ObjectPoolManager>.Instance.HasPool(poolName))
            MonoSingleton<ObjectPoolManager>.Instance.DestroyPool(poolName);
    }
}
