/*
 * Holds every copy it has instantiated from one prefab in a list and lets activeSelf be the only
 * in-use flag. RequestObject hands out the first inactive copy, or a new one when none is
 * inactive, but never activates it. The caller must call SetActive(true) before the next request,
 * or the same copy comes back again. ReturnObject frees a copy by deactivating it. Copies
 * destroyed elsewhere are pruned from the list before each scan.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

// Copies of one prefab; an inactive copy is free to be requested
public class ObjectPool
{
    public enum GrowMode
    {
        AutoGrow,
    }

    private readonly GameObject prefab;
    private readonly Transform parent;
    private readonly Action<GameObject> onCreate;
    /// <summary>
    /// When true, and a parent was given, ReturnObject moves stray copies back under that parent.
    /// </summary>
    private readonly bool reparentOnReturn;
    private readonly List<GameObject> objects = new List<GameObject>();

    public string Name { get; private set; }

    public ObjectPool(string name, GameObject prefab, Transform parent, Action<GameObject> onCreate, bool reparentOnReturn)
    {
        Name = name;
        this.prefab = prefab;
        this.parent = parent;
        this.onCreate = onCreate;
        this.reparentOnReturn = reparentOnReturn;
    }

    public int Count
    {
        get { return objects.Count; }
    }

    public GameObject CreateObject()
    {
        // With no parent the copy is instantiated at the scene root.
        GameObject newObject = parent != null ? Object.Instantiate(prefab, parent) : Object.Instantiate(prefab);
        // Unity appends "(Clone)" to instantiated names, so the prefab's name is restored.
        newObject.name = prefab.name;
        // It is deactivated before onCreate runs and before it is listed, so a preloaded copy
        // starts out free.
        newObject.SetActive(false);
        if (onCreate != null)
        {
            onCreate(newObject);
        }
        // includeInactive must be true because the copy was just deactivated. Otherwise no
        // PooledObject would be found and none would learn its pool and root.
        foreach (PooledObject pooledObject in newObject.GetComponentsInChildren<PooledObject>(true))
        {
            pooledObject.Pool = this;
            pooledObject.Root = newObject;
        }
        objects.Add(newObject);
        return newObject;
    }

    public GameObject RequestObject()
    {
        // Unity's overloaded == treats destroyed objects as null, so destroyed copies are dropped
        // here.
        objects.RemoveAll(o => o == null);
        foreach (GameObject pooled in objects)
        {
            // This checks the copy's own flag: a copy set active under an inactive parent still
            // counts as in use.
            if (!pooled.activeSelf)
            {
                return pooled;
            }
        }

        // There is no upper bound, so each request with no free copy grows the list by one.
        return CreateObject();
    }

    public void ReturnObject(GameObject gameObject)
    {
        gameObject.SetActive(false);
        if (reparentOnReturn && parent != null && gameObject.transform.parent != parent)
        {
            // worldPositionStays false keeps the copy's local position, rotation and scale
            // relative to the new parent.
            gameObject.transform.SetParent(parent, false);
        }
    }

    // Destroys the free copies; returns whether copies in use remain
    public bool DestroyFreeObjects(bool immediate)
    {
        objects.RemoveAll(o => o == null);
        // The loop iterates a snapshot because it removes entries from the list it walks.
        foreach (GameObject pooled in objects.ToArray())
        {
            if (!pooled.activeSelf)
            {
                objects.Remove(pooled);
                if (immediate)
                {
                    Object.DestroyImmediate(pooled);
                }
                else
                {
                    Object.Destroy(pooled);
                }
            }
        }
        // After the loop only active copies are left, so this reports copies still in use.
        return objects.Count > 0;
    }

    public void DestroyAll()
    {
        foreach (GameObject pooled in objects)
        {
            if (pooled != null)
            {
                // Active copies are destroyed too, at once, unlike DestroyFreeObjects.
                Object.DestroyImmediate(pooled);
            }
        }
        objects.Clear();
    }
}
