using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ReceiveTournamentRewardEffect
{
    public int chestAmount;

    public List<CrystalData> crystalDataList;

    public int eventChestAmount;

    public int gemAmount;

    public int gemCount;

    public int skillPointAmount;

    public int trophyAmount;

    public void PlayEffect(Action onCompleteCallback, object arg1)
    {
        throw new NotImplementedException();
    }

    public void PlayEffectWithNoSprite(Action onCompleteCallback, object arg1, Vector3 pos, float arg3)
    {
        throw new NotImplementedException();
    }
}
