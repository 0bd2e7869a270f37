using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ObjectPoolManager : MonoSingleton<ObjectPoolManager>
{
    public void CreatePool(string name, GameObject newBossMonsterObject, Transform monstersContainer, int monsterpoolsize, ObjectPool.GrowMode autoGrow, bool arg5, Action<GameObject> arg6 = default, bool isAsync = default, bool arg8 = default)
    {
        throw new NotImplementedException();
    }

    public void DestroyPool(string currentBossMonsterName)
    {
        throw new NotImplementedException();
    }

    public void DestroyPoolImmediate(string monsterNameToRemove)
    {
        throw new NotImplementedException();
    }

    public ObjectPool GetPool(string arg0)
    {
        throw new NotImplementedException();
    }

    public bool HasPool(string currentBossMonsterName)
    {
        throw new NotImplementedException();
    }

    public GameObject RequestObject(string monsterName)
    {
        throw new NotImplementedException();
    }
}
