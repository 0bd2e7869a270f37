/*
 * Stacks AutoLayoutSection entries top to bottom within a fixed width. Each section gets its
 * bounds through CreateSection, and the scrollable area's content length is set to the total
 * height.
 */
using System.Collections.Generic;
using UnityEngine;

public class AutoVerticalLayout : MonoBehaviour
{
    public tk2dUIScrollableArea scrollableArea;

    public float width;
    public float marginLeft;
    public float marginRight;
    public float marginTop;
    public float marginBottom;
    public float spacing;

    public List<AutoLayoutSection> sections=new List<AutoLayoutSection>();

    void Start ()
    {
        
    }
	
    void Update () {
		
    }

    /// <summary>
    /// Y grows downward as negative values. Example: width 400, side margins 10 each, marginTop 5,
    /// and a first section of height 50 with no margins give centre (200, -30) and size 380 by 50.
    /// </summary>
    public void CreateSections()
    {
        var offsetY = marginTop;

        for (int i = 0; i < sections.Count; i++)
        {
            var section = sections[i];
            if (i > 0)
            {
                offsetY += spacing;
            }
            offsetY += section.marginTop;

            Bounds bounds = new Bounds(new Vector3((width- marginLeft- marginRight- section.marginLeft- section.marginRight) / 2 + marginLeft + section.marginLeft, -offsetY - section.Height / 2, 0), new Vector3(width- marginLeft- marginRight- section.marginLeft- section.marginRight, section.Height, section.Depth));
            section.CreateSection(this, bounds);

            offsetY += section.Height+ section.marginBottom;
        }
        // Content length covers every section, its spacing and both outer margins.
        scrollableArea.ContentLength = offsetY + marginBottom;
    }

    public void AppendSection(AutoLayoutSection section)
    {
        sections.Add(section);
    }

    public void AppendSpace(float space)
    {
        sections.Add(new EmptyLayoutSection(){height = space});
    }
}
