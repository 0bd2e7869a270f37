using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class StatBonus
{
    public string GetDescription(bool arg0, bool arg1)
    {
        throw new NotImplementedException();
    }

    public string GetName(bool arg0)
    {
        throw new NotImplementedException();
    }

    public bool HasName()
    {
        throw new NotImplementedException();
    }
}
