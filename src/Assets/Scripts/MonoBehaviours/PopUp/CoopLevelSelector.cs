using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CoopLevelSelector
{
    public bool IsEnabled;

    public int SelectorLevel;

    public event Action<tk2dUIItem> OnClickUIItem;

    public void Init(int arg0)
    {
        throw new NotImplementedException();
    }

    public void PlayUnlockAnimation()
    {
        throw new NotImplementedException();
    }

    public void SetLocked(bool arg0)
    {
        throw new NotImplementedException();
    }

    public void UpdateMonster(bool arg0)
    {
        throw new NotImplementedException();
    }
}
