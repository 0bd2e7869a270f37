// Stands in for 2D Toolkit's tk2dUILayoutItem
using System;
using UnityEngine;

[Serializable]
public class tk2dUILayoutItem
{
    public bool fixedSize;
    public tk2dUILayout layout;
    public GameObject gameObj;

    public static tk2dUILayoutItem FixedSizeLayoutItem()
    {
        return new tk2dUILayoutItem { fixedSize = true };
    }
}
