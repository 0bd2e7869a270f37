using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PathAttribute : Attribute
{
    public enum PresetPath
    {
        Resources,
    }

    public PathAttribute(object arg0)
    {
    }
}
