using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ArtifactUpgradeList
{
    public void Init()
    {
        throw new NotImplementedException();
    }
}
