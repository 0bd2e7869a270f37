using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class EventInstantChestPopUp : PopUp
{
    public void Setup(int chestCount, Action<int> completedCallback, int rewardIndex)
    {
        throw new NotImplementedException();
    }
}
