// Stands in for 2D Toolkit's tk2dUILayout: a box (bMin..bMax in local space) holding layout items
using System.Collections.Generic;
using UnityEngine;

public class tk2dUILayout : MonoBehaviour
{
    public Vector3 bMin = new Vector3(0, -1, 0);
    public Vector3 bMax = new Vector3(1, 0, 0);
    public List<tk2dUILayoutItem> layoutItems = new List<tk2dUILayoutItem>();

    public int ItemCount
    {
        get { return layoutItems.Count; }
    }

    public Vector3 GetMinBounds()
    {
        return transform.TransformPoint(bMin);
    }

    public Vector3 GetMaxBounds()
    {
        return transform.TransformPoint(bMax);
    }

    public void SetBounds(Vector3 pMin, Vector3 pMax)
    {
        bMin = transform.InverseTransformPoint(pMin);
        bMax = transform.InverseTransformPoint(pMax);
        Refresh();
    }

    public void Refresh()
    {
        DoChildLayout();
    }

    /// <summary>
    /// Empty here, so Refresh and SetBounds move no item; tk2d lays the items out.
    /// </summary>
    protected virtual void DoChildLayout()
    {
    }
}
