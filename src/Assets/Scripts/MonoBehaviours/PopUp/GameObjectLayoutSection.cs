using System;
using UnityEngine;

// A section of a fixed size holding a copy of a prefab (a logo), centred in it.
[Serializable]
public class GameObjectLayoutSection : AutoLayoutSection
{
    public GameObject gameObjectPrefab;

    public float height;

    public float width;

    public override float Width
    {
        get { return width; }
    }

    public override float Height
    {
        get { return height; }
    }

    public override float Depth
    {
        get { return 0f; }
    }

    public override void CreateSection(AutoVerticalLayout parent, Bounds bounds)
    {
        if (gameObjectPrefab == null)
        {
            return;
        }
        GameObject section = UnityEngine.Object.Instantiate(gameObjectPrefab, parent.transform);
        section.transform.localPosition = bounds.center;
    }
}
