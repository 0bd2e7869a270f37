using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CollectionTabUI
{
    public bool HasTabOpen;

    public void HidePopUp()
    {
        throw new NotImplementedException();
    }

    public void Init()
    {
        throw new NotImplementedException();
    }

    public void PrepareBeforeShowPopUp()
    {
        throw new NotImplementedException();
    }
}
