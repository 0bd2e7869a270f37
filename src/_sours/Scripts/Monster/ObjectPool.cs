using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ObjectPool
{
    public enum GrowMode
    {
        AutoGrow,
    }

    public GameObject RequestObject()
    {
        throw new NotImplementedException();
    }

    public void ReturnObject(GameObject gameObject)
    {
        throw new NotImplementedException();
    }
}
