using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CreatureSpawnManager : MonoSingleton<CreatureSpawnManager>
{
    public bool hasEffect;

    public event Action<Creature> OnPlayerCreatureSpawn;

    public void SetAutoSpawnActive(SpecialCreatureSlot slot, bool arg1)
    {
        throw new NotImplementedException();
    }

    public void SpawnPlayerCreature(Vector3 arg0, PlayerCreatureSlot originCreatureSlot, bool arg2)
    {
        throw new NotImplementedException();
    }

    public void UnlockAutoCreatureSpawn(AutoCreatureSlot ownerSlot)
    {
        throw new NotImplementedException();
    }

    public void UnlockSpecialCreatureSpawn(SpecialCreatureSlot slot)
    {
        throw new NotImplementedException();
    }
}
