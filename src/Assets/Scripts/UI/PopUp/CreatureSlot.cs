using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class CreatureSlot
{
    public UpgradeSystem.CreatureUpgradeType CreatureType;

    public CreatureData CreatureData;

    public event Action OnLocked;

    public event Action<CreatureSlot> OnStatsChanged;

    public event Action<CreatureSlot> OnUnlocked;

    public void Unlock()
    {
        throw new NotImplementedException();
    }

    public void Upgrade(int upgradeLevels)
    {
        throw new NotImplementedException();
    }

    public PlayerCreatureSlotBaseSetting BaseSetting;

    public object CreatureFamily;

    public string CreatureName;

    public string CreaturePrefabName;

    public tk2dSpriteData CreatureThumbnailSprite;

    public int FinalCriticalChance;

    public int FinalCriticalDamage;

    public BigNumber FinalDamage;

    public int FinalDamageVsBoss;

    public int FinalDodgeChance;

    public float FinalSpeed;

    public int Level;

    public void TriggerStatsRecalculated()
    {
        throw new NotImplementedException();
    }
}
