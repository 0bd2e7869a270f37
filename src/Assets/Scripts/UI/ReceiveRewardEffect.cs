using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ReceiveRewardEffect : MonoBehaviour
{
    public RewardData rewardData;

    public void PlayEffect(Action onCompleteCallback, Action onTriggerCallback)
    {
        throw new NotImplementedException();
    }

    public void StopEffect()
    {
        throw new NotImplementedException();
    }
}
