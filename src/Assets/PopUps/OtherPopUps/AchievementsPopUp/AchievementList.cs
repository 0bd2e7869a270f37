using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class AchievementList
{
    public void Init()
    {
        throw new NotImplementedException();
    }

    public void Refresh()
    {
        throw new NotImplementedException();
    }

    public void UpdateAllItemsProgress()
    {
        throw new NotImplementedException();
    }
}
