// Stands in for 2D Toolkit's tk2dClippedSprite
using UnityEngine;

public class tk2dClippedSprite : tk2dBaseSprite
{
    [SerializeField] private Vector2 _clipBottomLeft = new Vector2(0, 0);
    [SerializeField] private Vector2 _clipTopRight = new Vector2(1, 1);

    public Vector2 clipBottomLeft
    {
        get { return _clipBottomLeft; }
        // Only stores the value; in tk2d this setter also rebuilds the clipped mesh.
        set { _clipBottomLeft = value; }
    }

    public Vector2 clipTopRight
    {
        get { return _clipTopRight; }
        set { _clipTopRight = value; }
    }
}
