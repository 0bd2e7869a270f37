using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class NetworkUtils
{
    public static bool IsConnectionReachable()
    {
        throw new NotImplementedException();
    }
}
