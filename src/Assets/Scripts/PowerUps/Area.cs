using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Area
{
    public Vector3 GetRandomPosition()
    {
        throw new NotImplementedException();
    }
}
