using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class AttributeItemUi
{
    public tk2dTextMesh number;

    public tk2dTextMesh title;

    public void SetActive(bool arg0)
    {
        throw new NotImplementedException();
    }
}
