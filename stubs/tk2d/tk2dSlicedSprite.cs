// Stands in for 2D Toolkit's tk2dSlicedSprite
using UnityEngine;

public class tk2dSlicedSprite : tk2dBaseSprite
{
    [SerializeField] private Vector2 _dimensions = new Vector2(50, 50);
    [SerializeField] private Anchor _anchor = Anchor.LowerLeft;

    public Vector2 dimensions
    {
        get { return _dimensions; }
        // Only stores the size; tk2d's setter also rebuilds the sprite's vertices.
        set { _dimensions = value; }
    }

    public Anchor anchor
    {
        get { return _anchor; }
        set { _anchor = value; }
    }
}
