using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class UpgradePremiumButton : MonoBehaviour
{
    public bool IsEnabled;

    public tk2dTextMesh upgradeText;

    public event Action OnClick;

    public void ShowStatsPart(bool arg0)
    {
        throw new NotImplementedException();
    }

    public void UpdateCurrentStatText(string currLvDesc)
    {
        throw new NotImplementedException();
    }

    public void UpdateNextStatText(string nextLvDesc)
    {
        throw new NotImplementedException();
    }

    public void UpdatePearlText(int currLvPearlCost)
    {
        throw new NotImplementedException();
    }
}
