using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class GameObjectLayoutSection : AutoLayoutSection
{
    public GameObject gameObjectPrefab;

    public float height;

    public float width;

    public override float Width { get { throw new NotImplementedException(); } }

    public override float Height { get { throw new NotImplementedException(); } }

    public override float Depth { get { throw new NotImplementedException(); } }

    public override void CreateSection(AutoVerticalLayout parent, Bounds bounds)
    {
        throw new NotImplementedException();
    }
}
