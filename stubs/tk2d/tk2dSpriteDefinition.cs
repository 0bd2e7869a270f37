// Stands in for 2D Toolkit's tk2dSpriteDefinition
using System;
using UnityEngine;

[Serializable]
public class tk2dSpriteDefinition
{
    public string name = "";
    public Vector3[] boundsData = { new Vector3(0, 0, 0), new Vector3(0, 0, 0) };

    public Bounds GetBounds()
    {
        return new Bounds(boundsData[0], boundsData[1]);
    }
}
