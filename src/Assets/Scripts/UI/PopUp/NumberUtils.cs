using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public static class NumberUtils
{
    public static string ToGameDisplayString(this BigNumber value)
    {
        throw new NotImplementedException();
    }
}
