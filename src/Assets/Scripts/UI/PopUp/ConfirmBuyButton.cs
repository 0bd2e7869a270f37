using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ConfirmBuyButton
{
    public ThreeModeSprite.Mode ButtonMode;

    public tk2dTextMesh buttonText1;

    public bool IsEnabled;

    public event Action<ThreeModeSprite.Mode> OnButtonModeChanged;

    public event Action<tk2dUIItem> OnClickUIItem;

    public void UpdateCostText(int sellCost)
    {
        throw new NotImplementedException();
    }
}
