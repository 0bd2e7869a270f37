using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CreatureSystem
{
    public CreatureSlot[] CreatureSlots;

    public bool IsCreatureSlotsRequireRecalculation;

    public int maxCreatureSlots;

    public void CreatureSlotLockedHandler()
    {
        throw new NotImplementedException();
    }

    protected virtual void CreatureSlotStatsChanged(CreatureSlot slot)
    {
        throw new NotImplementedException();
    }

    protected virtual void CreatureSlotUnlockedHandler(CreatureSlot slot)
    {
        throw new NotImplementedException();
    }

    public virtual void LoadSaveGameData(int versionNumber, string dataString)
    {
        throw new NotImplementedException();
    }

    public virtual void RecalculateCreatureSlotStats(CreatureSlot slot)
    {
        throw new NotImplementedException();
    }
}
