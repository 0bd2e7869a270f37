using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class AutoCreatureSystem : MonoSingleton<AutoCreatureSystem>
{
    public BigNumber TotalAutoCreatureDPS;

    public event Action OnTotalAutoCreatureDPSRecalculated;

    public void LearnNextSkill(AutoCreatureSlot ownerSlot)
    {
        throw new NotImplementedException();
    }
}
