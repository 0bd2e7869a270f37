using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class SpecialCreatureSystem : MonoSingleton<SpecialCreatureSystem>
{
    public enum CreatureType
    {
        EvmevanCrab,
    }

    public SpecialCreatureSlot GetCreatureSlotByCreatureType(SpecialCreatureSystem.CreatureType evmevanCrab)
    {
        throw new NotImplementedException();
    }

    public bool HasSpecialSkins(string arg0)
    {
        throw new NotImplementedException();
    }

    public void UnlockCreatureSlot(SpecialCreatureSystem.CreatureType evmevanCrab)
    {
        throw new NotImplementedException();
    }

    public void UnlockSpecialSkins(string arg0)
    {
        throw new NotImplementedException();
    }
}
