using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class UpgradeButton : MonoBehaviour
{
    public bool IsEnabled;

    public tk2dTextMesh unlockText;

    public int upgradeLevels;

    public event Action<tk2dUIItem> OnClickUIItem;

    public void HideButtonText2()
    {
        throw new NotImplementedException();
    }

    public void ShowButtonText2()
    {
        throw new NotImplementedException();
    }

    public void ShowUnlockText()
    {
        throw new NotImplementedException();
    }

    public void ShowUpgradeText()
    {
        throw new NotImplementedException();
    }

    public void UpdateButtonText2(string leveledUpStatFormat)
    {
        throw new NotImplementedException();
    }

    public void UpdateGoldText(BigNumber goldCost)
    {
        throw new NotImplementedException();
    }
}
