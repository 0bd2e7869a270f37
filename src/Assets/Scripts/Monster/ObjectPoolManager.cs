/*
 * Keeps named ObjectPools on a singleton component and forwards requests to them by name.
 * CreatePool registers a pool once per name and can fill it up front, either all at once or one
 * copy per frame. Destroying a pool frees its name at once. A pool that still has copies in use is
 * kept in dyingPools, and LateUpdate destroys those copies as they are freed. Once none remain,
 * the pool is dropped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ObjectPoolManager : MonoSingleton<ObjectPoolManager>
{
    private readonly Dictionary<string, ObjectPool> pools = new Dictionary<string, ObjectPool>();
    // Destroyed pools whose copies are still in use: each copy goes when it is freed
    private readonly List<ObjectPool> dyingPools = new List<ObjectPool>();

    public void CreatePool(string name, GameObject prefab, Transform parent, int initialSize, ObjectPool.GrowMode growMode, bool preload, Action<GameObject> onCreate = null, bool isAsync = false, bool reparentOnReturn = false)
    {
        // A repeat call with a name already in use is ignored, even when it passes a different
        // prefab or settings.
        if (pools.ContainsKey(name))
        {
            return;
        }

        ObjectPool pool = new ObjectPool(name, prefab, parent, onCreate, reparentOnReturn);
        pools.Add(name, pool);

        if (!preload)
        {
            return;
        }

        // Coroutines cannot run on an inactive object, so preloading falls back to the synchronous
        // loop.
        if (isAsync && gameObject.activeInHierarchy)
        {
            StartCoroutine(PreloadCoroutine(pool, initialSize));
        }
        else
        {
            for (int i = 0; i < initialSize; i++)
            {
                pool.CreateObject();
            }
        }
    }

    private IEnumerator PreloadCoroutine(ObjectPool pool, int size)
    {
        // Preloading stops at the target size, or as soon as the name no longer maps to this pool.
        // A destroyed or replaced pool is therefore not refilled. Each yield spreads the work to
        // one copy per frame.
        while (pool.Count < size && GetPool(pool.Name) == pool)
        {
            pool.CreateObject();
            yield return null;
        }
    }

    public void DestroyPool(string name)
    {
        ObjectPool pool;
        if (pools.TryGetValue(name, out pool))
        {
            pools.Remove(name);
            // Free copies go at the end of the frame via Destroy. True means some copies are still
            // active, so the pool waits in dyingPools.
            if (pool.DestroyFreeObjects(false))
            {
                dyingPools.Add(pool);
            }
        }
    }

    public void DestroyPoolImmediate(string name)
    {
        ObjectPool pool;
        if (pools.TryGetValue(name, out pool))
        {
            pools.Remove(name);
            // Copies still in use are destroyed as well, so callers holding them get destroyed
            // objects.
            pool.DestroyAll();
        }
    }

    public ObjectPool GetPool(string name)
    {
        ObjectPool pool;
        pools.TryGetValue(name, out pool);
        return pool;
    }

    public bool HasPool(string name)
    {
        // The empty check stops a null name from reaching ContainsKey, which throws on a null key.
        return !string.IsNullOrEmpty(name) && pools.ContainsKey(name);
    }

    public GameObject RequestObject(string name)
    {
        ObjectPool pool = GetPool(name);
        if (pool == null)
        {
            // An unknown name gives an error log and null, not an exception.
            Debug.LogError("ObjectPoolManager: no pool named " + name);
            return null;
        }
        return pool.RequestObject();
    }

    private void LateUpdate()
    {
        // Each frame this destroys copies freed since the last frame. DestroyFreeObjects returns
        // false once no copies remain, which makes RemoveAll drop that pool.
        dyingPools.RemoveAll(pool => !pool.DestroyFreeObjects(false));
    }
}
