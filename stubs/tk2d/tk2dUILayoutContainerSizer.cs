// Stands in for 2D Toolkit's tk2dUILayoutContainerSizer: stacks its child layouts from the top down and measures them
using UnityEngine;

public class tk2dUILayoutContainerSizer : tk2dUILayoutContainer
{
    /// <summary>
    /// Child layouts are stacked only vertically here, with no spacing or margin, while 2D
    /// Toolkit's sizer also offers horizontal stacking, spacing and margins.
    /// </summary>
    protected override void DoChildLayout()
    {
        float top = bMax.y, height = 0;
        foreach (tk2dUILayoutItem item in layoutItems)
        {
            if (item.layout == null)
            {
                continue;
            }
            Transform child = item.layout.transform;
            Vector3 childMin = transform.InverseTransformPoint(item.layout.GetMinBounds());
            Vector3 childMax = transform.InverseTransformPoint(item.layout.GetMaxBounds());
            float childHeight = childMax.y - childMin.y;
            child.localPosition = new Vector3(child.localPosition.x + bMin.x - childMin.x, child.localPosition.y + top - childMax.y, child.localPosition.z);
            top -= childHeight;
            height += childHeight;
        }
        innerSize = new Vector2(bMax.x - bMin.x, height);
    }
}
