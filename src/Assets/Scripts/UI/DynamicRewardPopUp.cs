using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class DynamicRewardPopUp : PopUp
{
    public void Setup(SelectableRewardItemData rewardItemData, Action<int> completedCallback, int rewardIndex)
    {
        throw new NotImplementedException();
    }
}
