using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public static class DateTimeEx
{
    public static string SecondsToHourMinutesString(this float value)
    {
        throw new NotImplementedException();
    }

    public static string SecondsToMinutesString(this float seconds)
    {
        throw new NotImplementedException();
    }
}
