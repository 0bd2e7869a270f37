using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class TimeoutHelper
{
    public static Timeout CreateTimeout(float arg0)
    {
        throw new NotImplementedException();
    }
}
