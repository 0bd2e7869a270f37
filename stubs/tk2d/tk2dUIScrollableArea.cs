// Stands in for 2D Toolkit's tk2dUIScrollableArea: keeps its lengths, scroll value and content layout (without a scene, a child sizer made on first use)
using System;
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
    [SerializeField] private float contentLength = 1;
    [SerializeField] private float visibleAreaLength = 1;
    [SerializeField] private float percent;
    private tk2dUILayoutContainer contentLayoutContainer;

    public float ContentLength
    {
        get { return contentLength; }
        set { contentLength = value; }
    }

    public float VisibleAreaLength
    {
        get { return visibleAreaLength; }
        set { visibleAreaLength = value; }
    }

    public float Value
    {
        get { return percent; }
        set { percent = Math.Max(0, Math.Min(1, value)); }
    }

    public tk2dUILayoutContainer ContentLayoutContainer
    {
        get
        {
            // This stub makes the container on first read, while in 2D Toolkit this is only the
            // assigned container and stays null when none is set.
            if (contentLayoutContainer == null)
            {
                GameObject child = new GameObject("contentLayoutContainer");
                child.transform.SetParent(transform, false);
                contentLayoutContainer = child.AddComponent<tk2dUILayoutContainerSizer>();
            }
            return contentLayoutContainer;
        }
        set { contentLayoutContainer = value; }
    }
}
