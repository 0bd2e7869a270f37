// Stands in for 2D Toolkit's tk2dUIProgressBar: keeps its value between 0 and 1; without a scene, its bar is a child made on first use
using System;
using UnityEngine;

public class tk2dUIProgressBar : MonoBehaviour
{
    private tk2dSlicedSprite bar;
    [SerializeField] private float percent;

    public tk2dSlicedSprite slicedSpriteBar
    {
        get
        {
            if (bar == null)
            {
                GameObject child = new GameObject("slicedSpriteBar");
                child.transform.SetParent(transform, false);
                bar = child.AddComponent<tk2dSlicedSprite>();
            }
            return bar;
        }
        set { bar = value; }
    }

    public float Value
    {
        get { return percent; }
        set { percent = Math.Max(0, Math.Min(1, value)); }
    }
}
