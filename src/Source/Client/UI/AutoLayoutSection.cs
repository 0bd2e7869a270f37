/*
 * Serializable base for layout sections that report their size through abstract Width, Height and
 * Depth and build themselves with CreateSection; EmptyLayoutSection reports only its configured
 * size and builds nothing.
 */
using System;
using UnityEngine;

[Serializable]
public abstract class AutoLayoutSection
{
    public float marginLeft;
    public float marginRight;
    public float marginTop;
    public float marginBottom;

    public abstract float Width { get; }

    public abstract float Height { get; }

    public abstract float Depth { get; }
    public abstract void CreateSection(AutoVerticalLayout parent, Bounds bounds);
}

[Serializable]
public class EmptyLayoutSection : AutoLayoutSection
{
    /// <summary>
    /// Width and Height default to zero, so an unconfigured empty section reports no size.
    /// </summary>
    public float width = 0;
    public float height = 0;

    public override float Width
    {
        get { return width;}
    }

    public override float Height
    {
        get { return height; }
    }

    public override float Depth
    {
        get { return 0; }
    }

    /// <summary>
    /// The empty body means this section adds nothing to the parent.
    /// </summary>
    public override void CreateSection(AutoVerticalLayout parent, Bounds bounds)
    {
    }
} //EmptyLayoutSection
