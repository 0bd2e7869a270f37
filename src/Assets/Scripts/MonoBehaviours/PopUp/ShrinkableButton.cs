using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ShrinkableButton : MonoBehaviour
{
    public object selectedColor;

    public object unselectedColor;

    public event Action OnClick;

    public void GrowBack()
    {
        throw new NotImplementedException();
    }

    public void SetLabelColor(object selectedColor)
    {
        throw new NotImplementedException();
    }

    public void Shrink()
    {
        throw new NotImplementedException();
    }
}
