// Stands in for 2D Toolkit's tk2dUILayoutContainer: a layout whose items are child layouts
using UnityEngine;

public class tk2dUILayoutContainer : tk2dUILayout
{
    protected Vector2 innerSize = new Vector2(0, 0);

    /// <summary>
    /// Stays zero here because nothing sets it; tk2d's containers compute it during layout.
    /// </summary>
    public Vector2 GetInnerSize()
    {
        return innerSize;
    }

    public void AddLayoutAtIndex(tk2dUILayout layout, tk2dUILayoutItem item, int index)
    {
        item.gameObj = layout.gameObject;
        item.layout = layout;
        layoutItems.Insert(index, item);
        layout.transform.parent = transform;
        Refresh();
    }

    public void RemoveLayout(tk2dUILayout layout)
    {
        int index = layoutItems.FindIndex(item => item.layout == layout);
        if (index >= 0)
        {
            layoutItems.RemoveAt(index);
            layout.transform.parent = null;
        }
        Refresh();
    }
}
