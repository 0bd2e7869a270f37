using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PearlValuePackOfferButton : MonoBehaviour
{
    public bool IsEnabled;

    public Transform particleSystemContainer;

    public event Action OnClick;

    public void CheckRemainingTime()
    {
        throw new NotImplementedException();
    }
}
