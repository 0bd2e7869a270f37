using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PooledObject
{
    public void ReturnObject()
    {
        throw new NotImplementedException();
    }
}
