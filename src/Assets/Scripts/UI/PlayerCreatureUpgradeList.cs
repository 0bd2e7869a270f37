using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PlayerCreatureUpgradeList
{
    public void Init()
    {
        throw new NotImplementedException();
    }

    public void PrestigeReset()
    {
        throw new NotImplementedException();
    }
}
