using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class ShadowCreatureSlot : CreatureSlot
{
    public object CreatureData;

    public CreaturePool CreaturePool;

    public UpgradeSystem.CreatureUpgradeType CreatureType;

    public event Action<CreatureSlot> OnUnlocked;

    public void AssignBaseCreatureSlot(PlayerCreatureSlot arg0)
    {
        throw new NotImplementedException();
    }
}
