using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class AdsAchievementListItem
{
    public void Init()
    {
        throw new NotImplementedException();
    }

    public void UpdateProgress()
    {
        throw new NotImplementedException();
    }
}
